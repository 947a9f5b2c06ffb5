/*
 * SQLite row holding seven serialized string payloads side by side under one auto-incremented ID,
 * so they are saved and read together as a single row.
 */
using SQLite;

namespace Mobile.Models
{
   public class ParoviLocaleSync
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string ParoviString { get; set; }
        public string TipoviString { get; set; }
        public string IgriWebString { get; set; }
        public string TipoviGrupiString { get; set; }
        public string SportoviString { get; set; }
        public string PopularniString { get; set; }
        public string IgriWebGrupiString { get; set; }
    }
}
