/*
 * Builds a template for a horizontal strip of three social image buttons in the shell. Each
 * button's image and style come from resources, looked up first on the shell and then on the
 * application. Each command is bound by path to the binding context that the created view
 * inherits.
 */
using System.Collections.Generic;
using Mobile.ViewModels;
using Mobile.Views;
using Xamarin.Forms;

namespace Mobile.Views
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        internal DataTemplate CreateSocialLinksTemplate()
        {
            // The factory runs each time the template is instantiated, so each use gets its own
            // layout and buttons.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(20),
                    HeightRequest = 75
                };

                var grid = new Grid();
                Grid.SetRow(grid, 0);
                // Three equal star widths split the row into thirds, one column per button.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });

                grid.Children.Add(CreateSocialButton(0, "Img_facebook", "OpenFaceBookCommand"));
                grid.Children.Add(CreateSocialButton(1, "Img_twitter", "OpenTwitterCommand"));
                grid.Children.Add(CreateSocialButton(2, "Img_instagram", "OpenInstagramCommand"));

                layout.Children.Add(grid);
                return layout;
            });
        }

        private ImageButton CreateSocialButton(int column, string imageKey, string commandPath)
        {
            var button = new ImageButton();
            Grid.SetColumn(button, column);
            button.Margin = new Thickness(10);
            // A resource found under this key that is not a string throws InvalidCastException
            // here.
            button.Source = (string)FindResource(imageKey); // the themes give the file name
            button.Style = (Style)FindResource("LoginSocials");
            // The path resolves against the inherited BindingContext at runtime. If that context
            // lacks the property, the command stays unset.
            button.SetBinding(ImageButton.CommandProperty, commandPath);
            button.CornerRadius = 28;
            return button;
        }

        private object FindResource(string key)
        {
            // Shell resources take precedence over application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A missing key throws instead of returning null, so building the template fails.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
