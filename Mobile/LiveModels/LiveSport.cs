/*
 * Holds one sport's icon, SN, SID and two opacity values as plain settable properties.
 */
namespace Mobile.LiveModels
{
    public class LiveSport
    {
        public string SportIcon { get; set; }
        public string SN { get; set; }
        public int SID { get; set; }
        public double OpacityIcon { get; set; }
        public double OpacityUndelineIcon { get; set; }
    }
}
