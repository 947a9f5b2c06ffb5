/*
 * Pairs an integer index with a status name and holds no logic.
 */
using System;

namespace Mobile.Models
{
    public class BettingStatusTicket
    {
        public int Index { get; set; }
        public string StatusName { get; set; }
    }
}
