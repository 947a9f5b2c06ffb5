/*
 * Pairs an integer index with a type name and holds no logic.
 */
using System;

namespace Mobile.Models
{
    public class BettingType
    {
        public int Index { get; set; }
        public string Name { get; set; }
    }
}
