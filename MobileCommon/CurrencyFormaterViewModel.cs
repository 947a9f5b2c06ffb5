/*
 * Carries a list of NumberFormatConfigs entries together with a Valuta string.
 */
using MobileCommon.Models;
using System.Collections.Generic;

namespace MobileCommon
{
    public class CurrencyFormaterViewModel
    {
        public List<NumberFormatConfigs> numberFormatConfigs { get; set; }
        public string Valuta { get; set; }
    }
}
