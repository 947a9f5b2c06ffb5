/*
 * Stores a named set of currency and number formatting settings under an Id; nothing here applies
 * them, and the pattern fields are plain integers.
 */
namespace MobileCommon.Models
{
    public class NumberFormatConfigs
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string CurrencySymbol { get; set; }
        public int PositivePattern { get; set; }
        public int NegativePattern { get; set; }
        public string GroupSeparator { get; set; }
        public string DecimalSeparator { get; set; }
        public int CurrencyDecimalDigits { get; set; }

    }
}
