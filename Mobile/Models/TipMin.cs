/*
 * Carries one picked tip as plain properties with no logic. Match fields such as ParId, Sifra,
 * LeagueName and BegginingTime come first, followed by the tip's fields.
 */
using System;

namespace Mobile.Models
{
    /// <summary>
    /// A chosen odd handed to the ticket.
    /// </summary>
    public class TipMin
    {
        public int ParId { get; set; }
        public string ParNaziv { get; set; }
        public int Sifra { get; set; }
        public string LeagueName { get; set; }
        public DateTime BegginingTime { get; set; }
        /// <summary>
        /// isLive is a string here, not a bool as it is on the ticket pair models.
        /// </summary>
        public string isLive { get; set; }
        public int TipId { get; set; }
        public string IgraNaziv { get; set; }
        public string TipPecati { get; set; }
        public decimal Kvota { get; set; }
        /// <summary>
        /// Granica is nullable while Kvota is not, so a tip can lack a limit but always has an odd,
        /// which is 0 when unset.
        /// </summary>
        public decimal? Granica { get; set; }
        public int TezOrder { get; set; }
        public bool isTipSelected { get; set; }
    }
}
