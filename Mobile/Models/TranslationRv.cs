/*
 * SQLite row storing a LastRV string under an auto-incremented ID.
 */
using SQLite;

namespace Mobile.Models
{
    public class TranslationRv
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string LastRV { get; set; }
    }
}
