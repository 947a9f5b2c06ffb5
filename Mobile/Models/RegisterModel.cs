/*
 * Holds every form field as a plain string or bool with no validation, so a date of birth or a
 * postal code stays text exactly as it was entered.
 */
namespace Mobile.Models
{
    /// <summary>
    /// The sign-up form as it is posted.
    /// </summary>
    public class RegisterModel
    {
        public string Username { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string SureName { get; set; }
        public string Title { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// A second country field, next to Country; the model does not tie the two together.
        /// </summary>
        public string countryId { get; set; }
        public string PostalCode { get; set; }
        public string DateOfBirth { get; set; }
        public string IdNumber { get; set; }
        public string Embg { get; set; }
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Kept beside Password; nothing in this model checks that the two match.
        /// </summary>
        public string ConfirmPassword { get; set; }
        public string CaptchaInput { get; set; }
        public bool PotvrdaZaNad18godini { get; set; }
        public bool SoglasnostZaLicniPodatoci { get; set; }
        public bool SubscribedToNewsLetter { get; set; }
        /// <summary>
        /// These are two separate flags, so both, one or neither can be set; the model does not
        /// keep them exclusive.
        /// </summary>
        public bool IsPublicOfficial { get; set; }
        public bool IsNotPublicOfficial { get; set; }
        public string SelectCardToDelivery { get; set; }
    }
}
