/*
 * Holds the fields of a user profile or registration form as plain properties, with no validation
 * or cross-checks between them.
 */
using System;

namespace MobileCommon
{
    public class UserProfile
    {
        public Guid ID { get; set; }
        public string Firstname { get; set; }
        public string SureName { get; set; }
        public string Email { get; set; }
        public string Username { get; set; }
        public long PersonalNumber { get; set; }
        public string IdcNumber { get; set; }
        /// <summary>
        /// Stored as an int, so leading zeros are dropped: "01000" becomes 1000.
        /// </summary>
        public int PostalCode { get; set; }
        public string Password { get; set; }
        public string SubmitPassword { get; set; }
        public string DateOfBirth { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string LokacijaZaDostava { get; set; }
        public string Title { get; set; }
        public string CountryId { get; set; }
        public string SelectCardToDelivery { get; set; }
        /// <summary>
        /// Embg and PhoneNumber are ints with a limit of 2,147,483,647, so longer digit strings
        /// cannot fit and leading zeros are lost.
        /// </summary>
        public int Embg { get; set; }
        public int PhoneNumber { get; set; }
        public string CaptchaInput { get; set; }
        public bool SubscribedToNewsLetter { get; set; }
        /// <summary>
        /// The two flags are independent, and nothing stops both from being true at once.
        /// </summary>
        public bool IsPublicOfficial { get; set; }
        public bool IsNotPublicOfficial { get; set; }
        public bool PotvrdaZaNad18godini { get; set; }
        public bool SoglasnostZaLicniPodatoci { get; set; }
    }
}
