/*
 * Internal data holder with two names and an outcome string.
 */
namespace Mobile.Models
{
    class Betslip
    {
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Outcome { get; set; }
    }
}
