/*
 * Bet list row with ticket id, stake, winnings and payout, plus DisplayDI, which joins a
 * day-or-date label with the bet's time.
 */
using Mobile.Helpers;
using System;

namespace Mobile.Models
{
    public class MyBet
    {
        public int TiketId { get; set; }
        public string Type { get; set; }
        public DateTime DateOfBet { get; set; }
        /// <summary>
        /// Gives the helper's label, a comma and the 24-hour time, so a bet placed at 18:05 shows
        /// the label followed by ", 18:05".
        /// </summary>
        public string DisplayDI { get { return CalculateDayOrDateMobile.CalculateDayOrDate(DateOfBet.ToString()) + ", "+DateOfBet.ToString("HH:mm") ; } }
        public decimal Stake { get; set; }
        public decimal? Isplata { get; set; }
        public decimal Winnings { get; set; }
        public string TranslateType { get; set; }
        public string TranslateStake { get; set; }
        /// <summary>
        /// Value has an internal setter, so only this assembly can assign it.
        /// </summary>
        public string Value { get; internal set; }
        public string PosWinnings { get; set; }  // za tikete koi cekaat
    }
}
