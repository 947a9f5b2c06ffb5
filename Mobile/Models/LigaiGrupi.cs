/*
 * Groups leagues: a name, TG and LGC integers, and a sequence of Liga items.
 */
using System.Collections.Generic;

namespace Mobile.Models
{
   public class LigaiGrupi
    {
        public string NG { get; set; }
        public int TG { get; set; }
        public IEnumerable<Liga> L { get; set; }
        public int LGC { get; set; }
    }
}
