/*
 * TipId, IgraWebId and OrderNumber as integers, with Naziv as text.
 */
namespace Mobile.Models
{
    public class Tip
    {
        public int TipId { get; set; }
        public int IgraWebId { get; set; }
        public string Naziv { get; set; }
        public int OrderNumber { get; set; }
    }
}
