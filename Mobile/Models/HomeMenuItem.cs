/*
 * Menu entry keyed by a MenuItemType, with a title, an icon and a translation string.
 */
namespace Mobile.Models
{
    public class HomeMenuItem
    {
        public MenuItemType Id { get; set; }
        public string Title { get; set; }
        public string Icon { get; set; }
        public string Translate { get; set; }
    }
}
