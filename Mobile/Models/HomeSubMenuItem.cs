/*
 * Sub-menu entry keyed by a SubMenuItemType, with a title and an icon.
 */
namespace Mobile.Models
{
    public class HomeSubMenuItem
    {
        public SubMenuItemType Id { get; set; }  
        public string Title { get; set; }
        public string Icon { get; set; }
    }
}
