/*
 * Carries one user's account record as plain settable properties with no logic: a Guid UserId,
 * string identity, address and contact fields, and many nullable flags, numbers and dates. The
 * nullable members can hold null as well as their values. LevelSlmarket and BackendAccess are
 * non-nullable and read 0 and false when never set.
 */
using System;

namespace Mobile.Models
{
    public class UserDetails
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public string Titula { get; set; }
        public string Ime { get; set; }
        public string Prezime { get; set; }
        public string Ulica { get; set; }
        public string Broj { get; set; }
        public string Opstina { get; set; }
        public string PostenskiBroj { get; set; }
        public string Drzava { get; set; }
        public string Valuta { get; set; }
        public DateTime? DatumNaRagjanje { get; set; }
        public string Eposta { get; set; }
        public string Mobilen { get; set; }
        public string LicnaKarta { get; set; }
        public string LicnaKartaIzdavac { get; set; }
        public string Embg { get; set; }
        public string KartickaKod { get; set; }
        public string KartickaStatus { get; set; }
        public string KartickaIspecatenPin { get; set; }
        public string KartickaIspecatenPinpotvrden { get; set; }
        /// <summary>
        /// The bool? and int? members from here on can be null, so code reading them needs a null
        /// check or a fallback such as GetValueOrDefault.
        /// </summary>
        public bool? IsklucenTipster { get; set; }
        public int? UserLevel { get; set; }
        public int? OpstinaId { get; set; }
        public bool? IzrabotenaKartica { get; set; }
        public int LevelSlmarket { get; set; }
        public string Komentar { get; set; }
        public bool? ValidiranBroj { get; set; }
        public bool BackendAccess { get; set; }
        public bool? IsIbetEnabled { get; set; }
        public string AffiliateId { get; set; }
        public bool? IsInKurosao { get; set; }
        public bool? IsBetMachine { get; set; }
        public bool? IsVerified { get; set; }
        public int? CountryId { get; set; }
        public bool? IsDeactivated { get; set; }
        public bool? IsSubscribedToNewsLetter { get; set; }
        public bool? UseTwoFactorAuthentication { get; set; }
        public bool? CheckForOnlineBonus { get; set; }
        public bool? HasActiveOnlineBonus { get; set; }
        public DateTime? FirstDepositDate { get; set; }
        public int? CardToDelivery { get; set; } 
    }

}
