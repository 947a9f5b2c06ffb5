/*
 * Plain record pairing an integer ID with a name.
 */
namespace Mobile.Models
{
    public class LiveMatchDetail
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
