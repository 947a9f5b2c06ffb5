/*
 * A plain holder pairing an integer TipGrupaId with a Naziv string.
 */
namespace Mobile.Models
{
    public class TipoviGrupi
    {
        public int TipGrupaId { get; set; }
        public string Naziv { get; set; }
    }
}
