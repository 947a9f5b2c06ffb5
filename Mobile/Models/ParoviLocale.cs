/*
 * SQLite row caching a JSON string with its fetch time and a counter, keyed by an auto-incremented
 * ID.
 */
using System;
using SQLite;

namespace Mobile.Models
{
    public class ParoviLocale
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string ParoviJSON { get; set; }
        public DateTime LastGetDateTime { get; set; } 
        public int Counter { get; set; }
    }
}
