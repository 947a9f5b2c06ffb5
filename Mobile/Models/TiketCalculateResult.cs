/*
 * A success flag and msg text, with komb as an integer and five decimal amounts: minStake, uplata,
 * kvota, dobivkaMin and dobivkaMax.
 */
namespace Mobile.Models
{
    public class TiketCalculateResult
    {
        public bool success { get; set; }
        public string msg { get; set; }
        public int komb { get; set; }
        public decimal minStake { get; set; }
        public decimal uplata { get; set; }
        public decimal kvota { get; set; }
        public decimal dobivkaMin { get; set; }
        public decimal dobivkaMax { get; set; }
    }
}
