/*
 * Pairs an hour count with its display text, TrahslateTime.
 */
using System;

namespace Mobile.Models
{
    public class LeaguesByHoursModel
    {
        public String TrahslateTime { get; set; }
        public int Hours { get; set; }
    }
}
