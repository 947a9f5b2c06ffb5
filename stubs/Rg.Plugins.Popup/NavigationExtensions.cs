// Stand-in for the Rg.Plugins.Popup package: INavigation extensions that close popups.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        public static Task PopPopupAsync(this INavigation navigation, bool animate = true) =>
            PopupNavigation.Instance.PopAsync(animate);

        public static Task PopAllPopupAsync(this INavigation navigation, bool animate = true) =>
            PopupNavigation.Instance.PopAllAsync(animate);
    }
}
