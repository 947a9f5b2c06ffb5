/*
 * Holds two lists of ParMin entries, named Najigrani and LastMinute.
 */
using System.Collections.Generic;
using MobileCommon;

namespace Mobile.Models
{
    public class PromotedBets
    {
        public List<ParMin> Najigrani { get; set; }
        public List<ParMin> LastMinute { get; set; }
    }
}
