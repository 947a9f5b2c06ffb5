// Stand-in for the Xamarin.CommunityToolkit package: BadgeView, a view with a small count badge at its top-right corner.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class BadgeView : Grid
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(BadgeView), propertyChanged: OnContentChanged);
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeView), propertyChanged: (b, o, n) => ((BadgeView)b).Update());
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(BadgeView), Color.White, propertyChanged: (b, o, n) => ((BadgeView)b).Update());
        // The badge's colour (the view itself stays transparent around its content).
        public static new readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(BadgeView), Color.Red, propertyChanged: (b, o, n) => ((BadgeView)b).Update());
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(BadgeView), 10.0, propertyChanged: (b, o, n) => ((BadgeView)b).Update());
        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(BadgeView), FontAttributes.None, propertyChanged: (b, o, n) => ((BadgeView)b).Update());

        readonly Label _label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
        readonly Frame _badge;

        public BadgeView()
        {
            // The badge is always placed at the top-right corner; the toolkit's BadgeView can move
            // it with BadgePosition, which this stub does not have.
            _badge = new Frame
            {
                Padding = new Thickness(5, 1),
                CornerRadius = 8,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                InputTransparent = true,
                Content = _label
            };
            Children.Add(_badge);
            Update();
        }

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public new Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }

        static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (BadgeView)bindable;
            if (oldValue is View old)
                view.Children.Remove(old);
            if (newValue is View content)
                view.Children.Insert(0, content);
        }

        // The badge shows while there is a count to show: it hides for no text and for "0".
        void Update()
        {
            _label.Text = Text;
            _label.TextColor = TextColor;
            _label.FontSize = FontSize;
            _label.FontAttributes = FontAttributes;
            _badge.BackgroundColor = BackgroundColor;
            // In the toolkit this hiding depends on AutoHide and the badge is animated in and out;
            // here it always hides and shows at once.
            _badge.IsVisible = !string.IsNullOrEmpty(Text) && Text != "0";
        }
    }
}
