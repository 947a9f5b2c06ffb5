/*
 * Builds, in code, the list cell for a three-way odds row. The left part shows the host, the
 * visitor and a time value, and the right part holds three odd buttons. All bindings are left
 * without a source, so they resolve against the cell's BindingContext, which is the list item.
 * Tapping the event area goes to TapGestureRecognizer_Tapped, and each button click goes to
 * Button_Clicked. Colours, styles and fonts come through GetResource, which checks the page's
 * resources before the application's.
 */
using System;
using Mobile.Models;
using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [QueryProperty("SportId", "sportId")]
    public partial class AllPairsForSelectedSport : ContentPage
    {

        /// <summary>
        /// Each call builds a new set of views, so every row gets its own controls and its own
        /// bindings.
        /// </summary>
        private ViewCell CreatePairCell()
        {
            var cellLayout = new StackLayout
            {
                BackgroundColor = GetResource<Color>("PrimaryLight"),
                Padding = new Thickness(15, 10, 15, 10)
            };

            // The star widths add up to 1.0, so the event column takes 46% of the row width and
            // each odd column takes 18%. The single row has a fixed height of 55 units.
            var pairGrid = new Grid { RowSpacing = 0 };
            pairGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
            pairGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.46, GridUnitType.Star) });
            pairGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
            pairGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
            pairGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });

            var eventLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(eventLayout, 0);
            Grid.SetColumn(eventLayout, 0);

            var eventTap = new TapGestureRecognizer();
            eventTap.Tapped += TapGestureRecognizer_Tapped;
            // The item's PID becomes the recognizer's CommandParameter, which is how the tap
            // handler can tell which pair was tapped.
            eventTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "PID");
            eventLayout.GestureRecognizers.Add(eventTap);

            var teamsGrid = new Grid { RowSpacing = 0 };
            // The star weights add up to 1.07, so each row gets weight/1.07 of the grid height.
            // The first two rows get about 32.7% each, and the time row gets about 34.6%.
            teamsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.35, GridUnitType.Star) });
            teamsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.35, GridUnitType.Star) });
            teamsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.37, GridUnitType.Star) });

            var hostLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = GetResource<Style>("labelMediumFont"),
                FontFamily = GetResource<string>("CondensedRegularFont"),
                TextColor = GetResource<Color>("Primary")
            };
            hostLabel.SetBinding(Label.TextProperty, "Host");
            Grid.SetRow(hostLabel, 0);
            teamsGrid.Children.Add(hostLabel);

            var visitorLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = GetResource<Style>("labelMediumFont"),
                FontFamily = GetResource<string>("CondensedRegularFont"),
                TextColor = GetResource<Color>("Primary")
            };
            visitorLabel.SetBinding(Label.TextProperty, "Visitor");
            Grid.SetRow(visitorLabel, 1);
            teamsGrid.Children.Add(visitorLabel);

            var timeLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = GetResource<Style>("labelSmallFont"),
                TextColor = GetResource<Color>("PrimaryLightTimestamp")
            };
            timeLabel.SetBinding(Label.TextProperty, "DisplayDI");
            Grid.SetRow(timeLabel, 2);
            teamsGrid.Children.Add(timeLabel);

            eventLayout.Children.Add(teamsGrid);
            pairGrid.Children.Add(eventLayout);

            // Indexes 0 to 2 give one button per outcome. CreateOddButton places each one in the
            // column to the right of the event area.
            for (int index = 0; index < 3; index++)
            {
                pairGrid.Children.Add(CreateOddButton(index));
            }

            cellLayout.Children.Add(pairGrid);
            return new ViewCell { View = cellLayout };
        }

        private Button CreateOddButton(int index)
        {
            // For example, index 2 gives "ListCoefficients[2]", so that button's colours follow
            // the third coefficient entry.
            var coefficientPath = "ListCoefficients[" + index + "]";

            var oddButton = new Button { Style = GetResource<Style>("btnOdd") };
            Grid.SetRow(oddButton, 0);
            // Column 0 belongs to the event layout, so buttons start at column 1.
            Grid.SetColumn(oddButton, index + 1);
            oddButton.Clicked += Button_Clicked;
            // The text comes from the item's K0, K1 or K2 property, while the colours come from
            // the matching list entry.
            oddButton.SetBinding(Button.TextProperty, "K" + index);
            oddButton.SetBinding(VisualElement.BackgroundColorProperty, coefficientPath + ".ButtonColor");
            oddButton.SetBinding(Button.BorderColorProperty, coefficientPath + ".BorderButtonColor");
            oddButton.SetBinding(Button.TextColorProperty, coefficientPath + ".ButtonTextColor");
            // The whole list entry is passed, and Button_Clicked reads CommandParameter as
            // Tipovi.
            oddButton.SetBinding(Button.CommandParameterProperty, coefficientPath);
            return oddButton;
        }

        /// <summary>
        /// The key is looked up in the page's dictionary first and then in the application-wide
        /// one. If neither holds it, value stays null, and for a reference type such as Style the
        /// result is null.
        /// </summary>
        private T GetResource<T>(string key)
        {
            object value;
            if (!Resources.TryGetValue(key, out value))
                Application.Current.Resources.TryGetValue(key, out value);
            // Returning OnPlatform<T> as T uses its implicit conversion, which picks the value for
            // the running platform.
            if (value is OnPlatform<T> onPlatform)
                return onPlatform;
            return (T)value;
        }
    }
}
