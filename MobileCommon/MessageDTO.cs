/*
 * Holds one message: an ID, Naslov and Poraka text, a creation time and a Procitana flag.
 */
using System;

namespace MobileCommon
{
    public class MessageDTO
    {
        public int ID { get; set; }
        public string Naslov { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Poraka { get; set; }
        public bool Procitana { get; set; }
    }
}
