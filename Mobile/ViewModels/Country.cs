/*
 * Holds an integer key and display text; sign-up lists countries with it.
 */
namespace Mobile.ViewModels
{
    public class Country
    {
        public int Key { get; set; }
        public string Value { get; set; }
    }
}
