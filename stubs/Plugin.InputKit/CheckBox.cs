// Stand-in for the Xamarin.Forms.InputKit package: a check box drawn with labels, toggled by a tap.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class CheckBox : StackLayout
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox),
            false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CheckBox)b).OnCheckedChanged());
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBox),
            propertyChanged: (b, o, n) => ((CheckBox)b)._text.Text = (string)n);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CheckBox));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CheckBox));

        /// <summary>
        /// The box is the text "[ ]" or "[x]" in a label, where InputKit draws a box shape with a
        /// check mark.
        /// </summary>
        readonly Label _box = new Label { Text = "[ ]", VerticalTextAlignment = TextAlignment.Center };
        readonly Label _text = new Label { VerticalTextAlignment = TextAlignment.Center };

        public CheckBox()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(_box);
            Children.Add(_text);
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Toggle();
            GestureRecognizers.Add(tap);
        }

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        // Raised when the user taps the box.
        public event EventHandler Clicked;

        void Toggle()
        {
            if (!IsEnabled)
                return;
            IsChecked = !IsChecked;
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command?.CanExecute(CommandParameter) == true)
                Command.Execute(CommandParameter);
        }

        void OnCheckedChanged()
        {
            _box.Text = IsChecked ? "[x]" : "[ ]";
        }
    }
}
