/*
 * Bundles a BonusDTO with the user's Guid, a language string and the string map Prevodi.
 */
using System;
using System.Collections.Generic;

namespace Mobile.Models
{
    public class SubmitBonusDto
    {
        public Guid UserGuid { get; set; }
        public BonusDTO Dto { get; set; }
        public string Language { get; set; }
        public Dictionary<string, string> Prevodi { get; set; }
    }
}
