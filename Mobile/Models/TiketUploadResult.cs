/*
 * A success flag with the strings msg and kod.
 */
namespace Mobile.Models
{
    public class TiketUploadResult
    {
        public bool success { get; set; }
        public string msg { get; set; }
        public string kod { get; set; }
    }
}
