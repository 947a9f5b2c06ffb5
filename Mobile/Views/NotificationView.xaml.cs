/*
 * Builds in code the row template for a list of matches: a two-row cell with a header (sport icon,
 * name and date) above two odds frames. Every control binds by path to the cell's binding context,
 * so one template serves every item. Tapping the header passes the whole item to the match-details
 * handler. Tapping an odds frame passes the coefficient at index 0 or 1 to the tip handler.
 * Colours, styles and fonts come from GetCellResource, which checks the view's resources before
 * the application's.
 */
using Mobile.Controls;
using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\BettingHomeView.xaml")]
    public partial class BettingHomeView : ContentView
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Resources declared in the XAML only exist once InitializeComponent has run, and
        /// GetCellResource reads them.
        /// </summary>
        public BettingHomeView()
        {
            InitializeComponent();
        }

        #endregion

        #region MATCH CELL TEMPLATE

        /// <summary>
        /// Each call returns a new cell with its own controls, so nothing is shared between rows.
        /// The fixed height of 105 is split by the star rows in the ratio 0.45 to 0.5. That gives
        /// about 49.7 for the header and 55.3 for the odds, since the padding is horizontal only
        /// and row spacing is zero.
        /// </summary>
        private ViewCell CreateMatchCell()
        {
            var cell = new ViewCell { Height = 105d };

            var cellGrid = new Grid
            {
                BackgroundColor = (Color)GetCellResource("PrimaryLight"),
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(5d, 0d, 15d, 0d),
                Margin = new Thickness(0d)
            };
            cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.45d, GridUnitType.Star) });
            cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5d, GridUnitType.Star) });

            // Match header: sport icon, match name and date
            var headerGrid = new Grid
            {
                Padding = new Thickness(0d),
                Margin = new Thickness(0d, 0d, 0d, 0d),
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            Grid.SetRow(headerGrid, 0);

            // The command parameter is bound to "." so it follows the cell's binding context,
            // meaning the handler receives the match item itself rather than a coefficient.
            var matchTap = new TapGestureRecognizer();
            matchTap.Tapped += ButtonMatchDetails_ClickedAsync;
            matchTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            headerGrid.GestureRecognizers.Add(matchTap);

            // The stars sum to 1, so the sport icon gets 15% of the header width and the two-line
            // title gets the rest.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15d, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.85d, GridUnitType.Star) });

            var sportIcon = new Image { Margin = new Thickness(4d) };
            sportIcon.SetBinding(Image.SourceProperty, "SportIcon");
            Grid.SetColumn(sportIcon, 0);
            Grid.SetRow(sportIcon, 0);
            headerGrid.Children.Add(sportIcon);

            var titleGrid = new Grid
            {
                Padding = new Thickness(0d),
                Margin = new Thickness(0d),
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 1);
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5d, GridUnitType.Star) });
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5d, GridUnitType.Star) });

            var nameLabel = new Label
            {
                Padding = new Thickness(0d, 0d, 0d, 0d),
                Style = (Style)GetCellResource("labelMediumFont"),
                VerticalOptions = LayoutOptions.Center,
                FontFamily = (string)GetCellResource("Regular"),
                TextColor = (Color)GetCellResource("Primary"),
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 0);
            // The name label truncates at the tail, which keeps a long text on one line inside its
            // half of the title grid.
            nameLabel.SetBinding(Label.TextProperty, "PN");
            titleGrid.Children.Add(nameLabel);

            var dateLabel = new Label
            {
                TextColor = (Color)GetCellResource("PrimaryLightTimestamp"),
                Style = (Style)GetCellResource("labelSmallFont"),
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(dateLabel, 1);
            dateLabel.SetBinding(Label.TextProperty, "DisplayDI");
            titleGrid.Children.Add(dateLabel);

            headerGrid.Children.Add(titleGrid);
            cellGrid.Children.Add(headerGrid);

            // Odds buttons
            var oddsGrid = new Grid
            {
                Padding = new Thickness(7d, 0d, 0d, 0d),
                Margin = new Thickness(0d, 5d, 0d, 5d),
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            Grid.SetRow(oddsGrid, 1);
            oddsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5d, GridUnitType.Star) });
            oddsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5d, GridUnitType.Star) });

            // The index chooses both the grid column and the ListCoefficients entry. The title and
            // value paths resolve against the match item, not against the coefficient.
            oddsGrid.Children.Add(CreateOddsFrame(0, "K0Tid", "KUnder"));
            oddsGrid.Children.Add(CreateOddsFrame(1, "K2Tid", "KOver"));

            cellGrid.Children.Add(oddsGrid);

            cell.View = cellGrid;
            return cell;
        }

        private Frame CreateOddsFrame(int index, string titlePath, string valuePath)
        {
            // For example, index 1 gives "ListCoefficients[1]", so the background binds to
            // "ListCoefficients[1].ButtonColor" through an indexer path.
            string coefficientPath = "ListCoefficients[" + index + "]";

            var frame = new Frame
            {
                Padding = new Thickness(0d),
                Margin = new Thickness(0d),
                CornerRadius = 5f
            };
            Grid.SetColumn(frame, index);
            frame.SetBinding(VisualElement.BackgroundColorProperty, coefficientPath + ".ButtonColor");
            frame.SetBinding(Frame.BorderColorProperty, coefficientPath + ".BorderButtonColor");

            var tipTap = new TapGestureRecognizer();
            tipTap.Tapped += TipButton_Clicked;
            // Unlike the header tap, this parameter is the coefficient object at the frame's
            // index, so the tip handler works on one odds entry.
            tipTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, coefficientPath);
            frame.GestureRecognizers.Add(tipTap);

            var contentGrid = new Grid
            {
                Padding = new Thickness(0d),
                Margin = new Thickness(0d),
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            // With equal halves, the title sits left with 10 padding and the value is end-aligned
            // with 10 right padding, pushing the two texts to opposite edges of the frame.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5d, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5d, GridUnitType.Star) });

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(10d, 0d, 0d, 0d),
                Margin = new Thickness(0d),
                FontSize = 15d,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, titlePath);
            contentGrid.Children.Add(titleLabel);

            var valueLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0d, 0d, 10d, 0d),
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            // The value's text colour comes from the coefficient, so it can change with that
            // entry's state, while the title stays fixed white.
            valueLabel.SetBinding(Label.TextColorProperty, coefficientPath + ".ButtonTextColor");
            contentGrid.Children.Add(valueLabel);

            frame.Content = contentGrid;
            return frame;
        }

        /// <summary>
        /// A key missing from both dictionaries yields null. The Color casts in the cell builders
        /// then fail when unboxing it, while the Style and string casts simply pass null through.
        /// </summary>
        private object GetCellResource(string key)
        {
            // Checking the view's dictionary first lets a key defined on this view take precedence
            // over an application-wide key of the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The null-conditional access skips the application lookup when Application.Current is
            // not set, falling through to null.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        #endregion
    }
}
