/*
 * Builds the list-row template for a one-way betting pair. Each row has team names and a time
 * stacked on the left and one odds button on the right. Every control binds to properties of the
 * row's item: Host, Visitor, DisplayDI, PID, K0 and the first entry of ListCoefficients. Taps on
 * the row go to the page's TapGestureRecognizer_Tapped handler, and button clicks go to
 * Button_Clicked. Colours, styles and fonts come from FindResource, which checks the page's
 * resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mobile.ViewModels;

namespace Mobile.Views
{
    [QueryProperty(nameof(SportId), "sportId")]
    public partial class AllPairsForSelectedSport : ContentPage
    {
        DataTemplate CreatePairTemplate()
        {
            // The factory lambda runs once per realised cell, so each row gets its own controls
            // and recognizers, and the resource lookups repeat for each row.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();

                var cellLayout = new StackLayout
                {
                    BackgroundColor = FindResource<Color>("PrimaryLight"),
                    Padding = new Thickness(15, 10, 15, 10)
                };

                var pairGrid = new Grid
                {
                    StyleId = "oneway",
                    RowSpacing = 0
                };

                var tap = new TapGestureRecognizer();
                tap.Tapped += TapGestureRecognizer_Tapped;
                // Binding CommandParameter to PID lets the tap handler read which pair was tapped
                // from the recognizer, without walking up to the item.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "PID");
                pairGrid.GestureRecognizers.Add(tap);

                // A fixed row height of 55 keeps every row the same height, whatever the label
                // fonts measure.
                pairGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
                // The star widths add up to 1.0, so they act as percentages. The first column gets
                // 46% and each of the others 18%. Columns 1 and 2 get no child in this template,
                // so the row keeps that space blank.
                pairGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.46, GridUnitType.Star) });
                pairGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
                pairGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
                pairGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });

                var teamsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(teamsLayout, 0);
                Grid.SetColumn(teamsLayout, 0);

                var teamsGrid = new Grid { RowSpacing = 0 };
                // The star heights add up to 1.07, so each share is its value divided by 1.07. For
                // example, 0.35 / 1.07 gives about 32.7% for each team row and about 34.6% for the
                // time row.
                teamsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.35, GridUnitType.Star) });
                teamsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.35, GridUnitType.Star) });
                teamsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.37, GridUnitType.Star) });

                var hostLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Style = FindResource<Style>("labelMediumFont"),
                    FontFamily = FindResource<string>("CondensedRegularFont"),
                    TextColor = FindResource<Color>("Primary")
                };
                Grid.SetRow(hostLabel, 0);
                hostLabel.SetBinding(Label.TextProperty, "Host");
                teamsGrid.Children.Add(hostLabel);

                var visitorLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Style = FindResource<Style>("labelMediumFont"),
                    FontFamily = FindResource<string>("CondensedRegularFont"),
                    TextColor = FindResource<Color>("Primary")
                };
                Grid.SetRow(visitorLabel, 1);
                visitorLabel.SetBinding(Label.TextProperty, "Visitor");
                teamsGrid.Children.Add(visitorLabel);

                // The time label is aligned to the bottom of its row, which sets it apart from the
                // team names aligned to the top.
                var timeLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.End,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Style = FindResource<Style>("labelSmallFont"),
                    TextColor = FindResource<Color>("PrimaryLightTimestamp")
                };
                Grid.SetRow(timeLabel, 2);
                timeLabel.SetBinding(Label.TextProperty, "DisplayDI");
                teamsGrid.Children.Add(timeLabel);

                teamsLayout.Children.Add(teamsGrid);
                pairGrid.Children.Add(teamsLayout);

                var oddButton = new Button
                {
                    Style = FindResource<Style>("btnOdd")
                };
                Grid.SetRow(oddButton, 0);
                // Column 3 is the last 18% of the row width.
                Grid.SetColumn(oddButton, 3);
                oddButton.Clicked += Button_Clicked;
                oddButton.SetBinding(Button.TextProperty, "K0");
                // The colour bindings and the CommandParameter binding use the first coefficient,
                // so the click handler receives that coefficient object. K0 supplies the button
                // text.
                oddButton.SetBinding(VisualElement.BackgroundColorProperty, "ListCoefficients[0].ButtonColor");
                oddButton.SetBinding(Button.BorderColorProperty, "ListCoefficients[0].BorderButtonColor");
                oddButton.SetBinding(Button.TextColorProperty, "ListCoefficients[0].ButtonTextColor");
                oddButton.SetBinding(Button.CommandParameterProperty, "ListCoefficients[0]");
                pairGrid.Children.Add(oddButton);

                cellLayout.Children.Add(pairGrid);
                cell.View = cellLayout;
                return cell;
            });
        }

        /// <summary>
        /// Looks up the page's own dictionary first so that a page-level key can override an
        /// application-wide one. A missing key, or a value of the wrong type for T, makes the
        /// indexer or the cast throw.
        /// </summary>
        T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }
    }
}
