/*
 * Builds the page UI in code: a shell title bound to SportName, a hidden empty-state label and a
 * grouped list bound to LivescorePairsSelectedGrouped, whose headers and rows come from the two
 * factory methods below.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Mobile.Views
{
    [QueryProperty(nameof(LeagueIdAndSport), "leagueIdAndSport")]
    public partial class LiveScoreAllScoresForSelectedSport : ContentPage
    {
        /// <summary>
        /// Created hidden and without text.
        /// </summary>
        private Label EmptyTextLabel;
        private ListView listViewPairs;

        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["WhiteBG"];
            Padding = new Thickness(0);

            var titleView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, "SportName");
            titleLabel.Style = (Style)Application.Current.Resources["NavigationTitleLabel"];
            titleLabel.SetBinding(Label.PaddingProperty, "TitlePadding");
            titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
            titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            titleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            titleView.Children.Add(titleLabel);
            Shell.SetTitleView(this, titleView);

            Resources.Add("StringFormat", new StringCaseConverter());

            var layout = new StackLayout();

            EmptyTextLabel = new Label
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Padding = new Thickness(10),
                Margin = new Thickness(10),
                FontSize = 15,
                TextColor = (Color)Application.Current.Resources["Primary"]
            };
            layout.Children.Add(EmptyTextLabel);

            listViewPairs = new ListView(ListViewCachingStrategy.RecycleElement);
            listViewPairs.SetValue(iOSSpecific.ListView.RowAnimationsEnabledProperty, false);
            Grid.SetRow(listViewPairs, 2);
            listViewPairs.SelectionMode = ListViewSelectionMode.None;
            listViewPairs.BackgroundColor = (Color)Application.Current.Resources["WhiteBG"];
            listViewPairs.SetBinding(ListView.ItemsSourceProperty, "LivescorePairsSelectedGrouped");
            listViewPairs.HorizontalOptions = LayoutOptions.FillAndExpand;
            listViewPairs.VerticalOptions = LayoutOptions.FillAndExpand;
            listViewPairs.HasUnevenRows = true;
            listViewPairs.IsGroupingEnabled = true;
            listViewPairs.GroupDisplayBinding = new Binding("Key");
            listViewPairs.SeparatorColor = (Color)Application.Current.Resources["VoidBlue"];
            listViewPairs.Margin = new Thickness(0);
            listViewPairs.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            listViewPairs.GroupHeaderTemplate = new DataTemplate(CreateGroupHeaderCell);
            listViewPairs.ItemTemplate = new DataTemplate(CreateItemCell);
            layout.Children.Add(listViewPairs);

            Content = layout;
        }

        /// <summary>
        /// League header of each group (CreateLeagueHeaderTemplate).
        /// </summary>
        private object CreateGroupHeaderCell()
        {
            // The list runs this each time it needs a new header cell.
            return CreateLeagueHeaderTemplate().CreateContent();
        }

        /// <summary>
        /// Score row of each match (ScoreCellTemplate).
        /// </summary>
        private object CreateItemCell()
        {
            return new ScoreCellTemplate().LoadDataTemplate();
        }
    }
}
