// Stand-in for the Rg.Plugins.Popup package: the popup navigation, keeping its own stack of popups that lie over the window (as on Android), not on the app's modal stack.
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
        Application _app; // the app the popups lie over (a new app starts with none, as a new activity does)

        List<PopupPage> Stack
        {
            get
            {
                if (_app != Application.Current) { _stack.Clear(); _app = Application.Current; }
                return _stack;
            }
        }

        // The popups still open, oldest first.
        public IReadOnlyList<PopupPage> PopupStack => Stack.ToList();

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current.MainPage;
            Stack.Add(page);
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
        }
    }
}
