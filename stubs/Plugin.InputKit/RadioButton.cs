// Stand-in for the Xamarin.Forms.InputKit package: a radio button drawn with labels, and the group that keeps one checked.
using System;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButton : StackLayout
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton),
            false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((RadioButton)b)._mark.Text = (bool)n ? "(o)" : "( )");
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioButton),
            propertyChanged: (b, o, n) => ((RadioButton)b)._text.Text = (string)n);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RadioButton),
            Color.Default, propertyChanged: (b, o, n) => ((RadioButton)b)._text.TextColor = (Color)n);
        public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(RadioButton),
            14.0, propertyChanged: (b, o, n) => ((RadioButton)b)._text.FontSize = (double)n);

        /// <summary>
        /// The mark is the text "( )" or "(o)" in a label, where InputKit draws a circle.
        /// </summary>
        readonly Label _mark = new Label { Text = "( )", VerticalTextAlignment = TextAlignment.Center };
        readonly Label _text = new Label { VerticalTextAlignment = TextAlignment.Center, FontSize = 14 };

        public RadioButton()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(_mark);
            Children.Add(_text);
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OnTapped();
            GestureRecognizers.Add(tap);
        }

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }

        // Raised after a tap has checked the button (and unchecked the others of its group).
        public event EventHandler Clicked;

        void OnTapped()
        {
            if (!IsEnabled)
                return;
            if (Parent is RadioButtonGroupView group)
                group.Select(this);
            else
                IsChecked = true;
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Only unchecks the other buttons here; InputKit's group view also offers SelectedIndex,
    /// SelectedItem and a selection-changed event, which this one lacks.
    /// </summary>
    public class RadioButtonGroupView : StackLayout
    {
        internal void Select(RadioButton selected)
        {
            foreach (var child in Children)
                if (child is RadioButton button)
                    button.IsChecked = button == selected;
        }
    }
}
