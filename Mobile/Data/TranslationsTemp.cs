/*
 * Holds one translation entry as a plain string key and text pair.
 */
namespace Mobile.Data
{
    public class TranslationsTemp
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
