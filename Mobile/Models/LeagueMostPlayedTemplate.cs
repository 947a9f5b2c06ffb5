/*
 * Template record with an id, a name and a list of integer TIPIDS.
 */
using System.Collections.Generic;

namespace Mobile.Models
{
    public class LeagueMostPlayedTemplate
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public List<int> TIPIDS { get; set; }
    }
}
