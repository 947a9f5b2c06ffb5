#pragma warning disable 1591

namespace Mobile.Views {
    using Mobile.Controls;
    using Mobile.ViewModels;
    using Xamarin.Forms;
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\BettingHomeView.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BettingHomeView : global::Xamarin.Forms.ContentView {

        private object LookupResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private object CreateMatchCell() {
            var cell = new ViewCell { Height = 105d };

            var cellGrid = new Grid {
                BackgroundColor = (Color)LookupResource("PrimaryLight"),
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(5d, 0d, 15d, 0d),
                Margin = new Thickness(0d)
            };
            cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.45, GridUnitType.Star) });
            cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });

            // Match header: sport icon, name and date
            var matchGrid = new Grid {
                Padding = new Thickness(0d),
                Margin = new Thickness(0d, 0d, 0d, 0d),
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            Grid.SetRow(matchGrid, 0);
            var matchTap = new TapGestureRecognizer();
            matchTap.Tapped += ButtonMatchDetails_ClickedAsync;
            matchTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            matchGrid.GestureRecognizers.Add(matchTap);
            matchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            matchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.85, GridUnitType.Star) });

            var sportIcon = new Image { Margin = new Thickness(4d) };
            sportIcon.SetBinding(Image.SourceProperty, "SportIcon");
            Grid.SetColumn(sportIcon, 0);
            Grid.SetRow(sportIcon, 0);
            matchGrid.Children.Add(sportIcon);

            var titleGrid = new Grid {
                Padding = new Thickness(0d),
                Margin = new Thickness(0d),
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 1);
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });

            var nameLabel = new Label {
                Padding = new Thickness(0d, 0d, 0d, 0d),
                Style = (Style)LookupResource("labelMediumFont"),
                VerticalOptions = LayoutOptions.Center,
                FontFamily = (string)LookupResource("Regular"),
                TextColor = (Color)LookupResource("Primary"),
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, "PN");
            titleGrid.Children.Add(nameLabel);

            var dateLabel = new Label {
                TextColor = (Color)LookupResource("PrimaryLightTimestamp"),
                Style = (Style)LookupResource("labelSmallFont"),
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(dateLabel, 1);
            dateLabel.SetBinding(Label.TextProperty, "DisplayDI");
            titleGrid.Children.Add(dateLabel);

            matchGrid.Children.Add(titleGrid);
            cellGrid.Children.Add(matchGrid);

            // Odds buttons
            var oddsGrid = new Grid {
                Padding = new Thickness(7d, 0d, 0d, 0d),
                Margin = new Thickness(0d, 5d, 0d, 5d),
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            Grid.SetRow(oddsGrid, 1);
            oddsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            oddsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            oddsGrid.Children.Add(CreateOddsButton(0, new Thickness(0d), "1", "K0"));
            oddsGrid.Children.Add(CreateOddsButton(1, new Thickness(5d, 0d, 0d, 0d), "2", "K2"));

            cellGrid.Children.Add(oddsGrid);
            cell.View = cellGrid;
            return cell;
        }

        private Frame CreateOddsButton(int index, Thickness margin, string caption, string oddsPath) {
            string coefficientPath = "ListCoefficients[" + index + "]";

            var button = new Frame {
                Padding = new Thickness(0d),
                Margin = margin,
                CornerRadius = 5f
            };
            Grid.SetColumn(button, index);
            button.SetBinding(VisualElement.BackgroundColorProperty, coefficientPath + ".ButtonColor");
            button.SetBinding(Frame.BorderColorProperty, coefficientPath + ".BorderButtonColor");

            var tipTap = new TapGestureRecognizer();
            tipTap.Tapped += TipButton_Clicked;
            tipTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, coefficientPath);
            button.GestureRecognizers.Add(tipTap);

            var contentGrid = new Grid {
                Padding = new Thickness(0d),
                Margin = new Thickness(0d),
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            var captionLabel = new Label {
                VerticalOptions = LayoutOptions.Center,
                Text = caption,
                Padding = new Thickness(10d, 0d, 0d, 0d),
                Margin = new Thickness(0d),
                FontSize = 15d,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            Grid.SetColumn(captionLabel, 0);
            contentGrid.Children.Add(captionLabel);

            var oddsLabel = new Label {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0d, 0d, 10d, 0d),
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(oddsLabel, 1);
            oddsLabel.SetBinding(Label.TextProperty, oddsPath);
            oddsLabel.SetBinding(Label.TextColorProperty, coefficientPath + ".ButtonTextColor");
            contentGrid.Children.Add(oddsLabel);

            button.Content = contentGrid;
            return button;
        }
    }
}
#pragma warning restore 1591
