// Stand-in for the Rg.Plugins.Popup package: the popup's scale animation (grows/shrinks and fades the content).
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation
    {
        Task Appearing(View content, PopupPage page);
        Task Disappearing(View content, PopupPage page);
    }

    public class ScaleAnimation : IPopupAnimation
    {
        // The app's popups grow in place (Center), so the content is not moved.
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Center;
        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Center;
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.SinOut;
        public Easing EasingOut { get; set; } = Easing.SinIn;
        public bool HasBackgroundAnimation { get; set; } = true;

        public async Task Appearing(View content, PopupPage page)
        {
            var color = page.BackgroundColor;
            content.Scale = ScaleIn;
            content.Opacity = 0;
            await Bounded(DurationIn, content.ScaleTo(1, DurationIn, EasingIn), content.FadeTo(1, DurationIn, EasingIn),
                Background(page, color, 0, 1, DurationIn));
            Rest(content, page, color);
        }

        public async Task Disappearing(View content, PopupPage page)
        {
            var color = page.BackgroundColor;
            await Bounded(DurationOut, content.ScaleTo(ScaleOut, DurationOut, EasingOut), content.FadeTo(0, DurationOut, EasingOut),
                Background(page, color, 1, 0, DurationOut));
            Rest(content, page, color);
        }

        // Animations run on the platform's ticker: wait no longer than they should take, then leave
        // the content at rest, so a popup shown again starts from its normal look.
        static Task Bounded(uint duration, params Task[] animations) =>
            Task.WhenAny(Task.WhenAll(animations), Task.Delay((int)duration + 250));

        static void Rest(View content, PopupPage page, Color color)
        {
            content.CancelAnimations();
            page.AbortAnimation("PopupBackground");
            content.Scale = 1;
            content.Opacity = 1;
            page.BackgroundColor = color;
        }

        // Fades the page's background colour (the dimmed area around the content).
        Task Background(PopupPage page, Color color, double from, double to, uint duration)
        {
            if (!HasBackgroundAnimation || color.IsDefault)
                return Task.CompletedTask;
            var done = new TaskCompletionSource<bool>();
            new Animation(v => page.BackgroundColor = color.MultiplyAlpha(v), from, to)
                .Commit(page, "PopupBackground", 16, duration, finished: (v, c) => done.TrySetResult(true));
            return done.Task;
        }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center }
}
