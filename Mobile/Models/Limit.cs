/*
 * Plain record pairing an integer ID with a name.
 */
namespace Mobile.Models
{
    public class Limit
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
