/*
 * SQLite row pairing a DateTime DI with a name or code, keyed by an auto-incremented ID.
 */
using System;
using SQLite;

namespace Mobile.Models
{
    public class TiketLocale
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public DateTime DI { get; set; }
        public string NameOrCode { get; set; }
    }
}
