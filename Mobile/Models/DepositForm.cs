/*
 * Holds deposit form fields, every one as a string, including amount, currency, an order id,
 * redirect URLs, a random value and a hash with its algorithm name.
 */
namespace Mobile.Models
{
    public class DepositForm
    {
        public string xid { get; set; }
        public string clientid { get; set; }
        /// <summary>
        /// Amount is kept as text, so no numeric parsing or rounding happens in this class.
        /// </summary>
        public string amount { get; set; }
        public string oid { get; set; }
        public string okurl { get; set; }
        public string failUrl { get; set; }
        public string shopurl { get; set; }
        public string TranType { get; set; }
        public string Instalment { get; set; }
        public string currency { get; set; }
        public string rnd { get; set; }
        public string hash { get; set; }
        public string storetype { get; set; }
        public string lang { get; set; }
        public string hashAlgorithm { get; set; }
        public string refreshtime { get; set; }
        public string isHPPCall { get; set; }
    }
}
