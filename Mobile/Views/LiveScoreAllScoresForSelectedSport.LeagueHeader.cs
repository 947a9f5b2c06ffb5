/*
 * Builds the group-header cell for this page's league list: a padded horizontal bar whose label
 * shows each group's Key, passed through the "StringFormat" converter with parameter "u". Colours,
 * styles and fonts come from FindResource, which checks the page's resources before the
 * application's.
 */
using MobileCommon.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [QueryProperty(nameof(LeagueIdAndSport), "leagueIdAndSport")]
    public partial class LiveScoreAllScoresForSelectedSport : ContentPage
    {

        private DataTemplate CreateLeagueHeaderTemplate()
        {
            // The factory runs for every header cell created, so each header gets its own label
            // and layout.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = (Color)FindResource("Primary"),
                    Style = (Style)FindResource("labelMediumFont"),
                    FontFamily = (string)FindResource("Regular"),
                    VerticalOptions = LayoutOptions.Center
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("Key",
                    converter: (IValueConverter)FindResource("StringFormat"),
                    converterParameter: "u"));

                var headerLayout = new StackLayout
                {
                    BackgroundColor = (Color)FindResource("LeagueTitle"),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(14)
                };
                Grid.SetRow(headerLayout, 0);
                Grid.SetColumn(headerLayout, 1);
                headerLayout.Children.Add(titleLabel);

                return new ViewCell { View = headerLayout };
            });
        }

        private object FindResource(string key)
        {
            // Page-level entries win, so the page can override an application-wide resource of the
            // same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Null when neither dictionary holds the key.
            return null;
        }
    }
}
