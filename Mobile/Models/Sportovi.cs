/*
 * A sport's integer id with the text Naziv and the integer TezinskiFaktor.
 */
namespace Mobile.Models
{
    public class Sportovi
    {
        public int SportId { get; set; }
        public string Naziv { get; set; }
        public int TezinskiFaktor { get; set; }
    }
}
