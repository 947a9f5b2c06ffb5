/*
 * Plain holder for a filter string, a jazik string and two optional ids.
 */
namespace MobileCommon
{
    public class FilterJazikModel
    {
        public string filter { get; set; }
        public string jazik { get; set; }
        public int? id { get; set; }
        public int? tipId { get; set; }
    }
}
