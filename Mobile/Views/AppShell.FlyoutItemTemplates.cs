/*
 * Builds the data templates that draw each flyout item and each menu item of the shell as a
 * two-column grid, with a bound icon in the narrow left column and a bound title in the wide right
 * one. Both builders look up their styles by key through FindStyle, which checks the shell's own
 * resources before the application's. Each template's factory runs once per drawn item, so every
 * item gets its own controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Mobile.Views;

namespace Mobile.Views
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        private Style FindStyle(string key)
        {
            // A key in the shell's resources wins over the same key in the application's. A found
            // value that is not a Style turns into null through the as cast instead of throwing.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // A null result leaves the control with no explicit style.
            return null;
        }

        private DataTemplate BuildFlyoutItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Style = FindStyle("FloutItemStyle"),
                    HeightRequest = 40
                };
                // Star widths split the width 1:9. For example, a 300-unit-wide flyout gives a
                // 30-unit icon column and a 270-unit title column.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });

                var icon = new Image
                {
                    Margin = new Thickness(15, 0, 0, 0),
                    HeightRequest = 20,
                    WidthRequest = 20
                };
                // "Icon" and "Title" are resolved at runtime against each item's binding context.
                icon.SetBinding(Image.SourceProperty, "Icon");
                grid.Children.Add(icon);

                var title = new Label
                {
                    Style = FindStyle("FlyoutMenuStyle"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(title, 1);
                title.SetBinding(Label.TextProperty, "Title");
                grid.Children.Add(title);

                return grid;
            });
        }

        private DataTemplate BuildMenuItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Style = FindStyle("FloutItemStyle")
                };
                // A fixed 45-unit row sets the height here, as HeightRequest 40 does in the flyout
                // item template.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });

                var icon = new Image
                {
                    Margin = new Thickness(15, 0, 0, 0),
                    HeightRequest = 20,
                    WidthRequest = 20
                };
                Grid.SetColumn(icon, 0);
                icon.SetBinding(Image.SourceProperty, "Icon");
                grid.Children.Add(icon);

                var title = new Label
                {
                    Style = FindStyle("FlyoutMenuStyle"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(title, 0);
                Grid.SetColumn(title, 1);
                title.SetBinding(Label.TextProperty, "Title");
                grid.Children.Add(title);

                return grid;
            });
        }
    }
}
