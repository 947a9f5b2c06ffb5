/*
 * SQLite key-value row, and nothing here makes Key unique.
 */
using SQLite;

namespace Mobile.Models
{
    public class Translations
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
