/*
 * Carries a key-to-text translation dictionary together with a LastRV string.
 */
using System;
using System.Collections.Generic;

namespace MobileCommon
{
    public class TranslationsResult
    {
        public Dictionary<string, string> Translations { get; set; }
        public String LastRV { get; set; }
    }
}
