/*
 * Plain record holding IgraWebId, OrderNumber and Naziv.
 */
namespace Mobile.Models
{
   public class IgraWeb
    {
        public int IgraWebId { get; set; }
        public int OrderNumber { get; set; }
        public string Naziv { get; set; }
    }
}
