/*
 * SQLite row storing a device id and a token under an auto-incremented ID.
 */
using SQLite;

namespace Mobile.Models
{
    public class UserFirebase
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string DeviceID { get; set; }
        public string Token { get; set; }
    }
}
