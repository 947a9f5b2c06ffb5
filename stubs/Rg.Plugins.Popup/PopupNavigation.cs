// Stand-in for the Rg.Plugins.Popup package: the popup navigation, keeping popups on the app's modal stack.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> _stack = new List<PopupPage>();

        // The popups still open, oldest first (a popup closed by other means, e.g. the back button, drops out).
        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                _stack.RemoveAll(p => !Navigation.ModalStack.Contains(p));
                return _stack.ToList();
            }
        }

        static INavigation Navigation => Application.Current.MainPage.Navigation;

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            var nav = Navigation.ModalStack.LastOrDefault()?.Navigation ?? Navigation;
            _stack.Add(page);
            await nav.PushModalAsync(page, false);
            if (animate && page.Animation != null && page.Content != null)
                await page.Animation.Appearing(page.Content, page);
        }

        public Task PopAsync(bool animate = true)
        {
            var page = PopupStack.LastOrDefault();
            return page == null ? Task.CompletedTask : RemoveAsync(page, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            foreach (var page in PopupStack.Reverse())
                await RemoveAsync(page, animate);
        }

        internal async Task RemoveAsync(PopupPage page, bool animate)
        {
            if (animate && page.Animation != null && page.Content != null)
                await page.Animation.Disappearing(page.Content, page);
            _stack.Remove(page);
            if (Navigation.ModalStack.LastOrDefault() == page)
                await Navigation.PopModalAsync(false);
        }
    }
}
