/*
 * League record with short-named fields, a list of Par entries and a string form of its id.
 */
using System.Collections.Generic;

namespace Mobile.Models
{
    public  class Liga
    {
        public int LID { get; set; }
        /// <summary>
        /// LIDString is always LID as text; the empty setter discards any assigned value, so a
        /// serializer or binding that writes it changes nothing.
        /// </summary>
        public string LIDString { 
            get
            {
                return LID.ToString();
            }
            set
            {
            }
        }
        public string NG { get; set; }
        public int? TG { get; set; }
        public int? TM { get; set; }
        public int PC { get; set; }
        public string NW { get; set; }
        public string SIDL { get; set; }
        public List<Par> P { get; set; }
        public int? SportID { get; set; }
        public string LN { get; set; }
        public bool IsPopular { get; set; }
    }
}
