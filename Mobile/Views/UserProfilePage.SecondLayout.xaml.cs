/*
 * Builds the user profile page in code. A horizontal tab strip bound to the view model's tabs and
 * selected tab sits above a hidden stack holding two hidden panels: bordered profile fields bound
 * to view-model properties, and a bets list bound to FilterData. The constructor builds the
 * controls first, then passes three of them through FixDevice helpers and keeps what they return.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mobile.Helpers;
using Mobile.ViewModels;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentPage
    {
        private UserProfileViewModel vm;
        private StackLayout sl;
        private ScrollView ScrollUser;
        private Grid GridMyBets;

        public UserProfilePage()
        {
            InitializeComponent();
            vm = new UserProfileViewModel();
            BindingContext = vm;
            // Must follow InitializeComponent, which creates sl, GridMyBets and ScrollUser; before
            // it they are null.
            sl = FixDevice.SetScrollMargin(sl,this);
            GridMyBets = FixDevice.SetGridMargin(GridMyBets, this);
            ScrollUser = FixDevice.SetScroll(ScrollUser, this);
        }

        /// <summary>
        /// A missing key or a resource of another type throws.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            vm = new UserProfileViewModel();
            Padding = new Thickness(0);
            BindingContext = vm;

            var titleLabel = new Label
            {
                Style = Resource<Style>("NavigationTitleLabel"),
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0),
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            Shell.SetTitleView(this, titleLabel);

            var root = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0
            };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var tabs = new CollectionView { HeightRequest = 40 };
            Grid.SetRow(tabs, 0);
            tabs.SetBinding(ItemsView.ItemsSourceProperty, "TabsMyProfile");
            tabs.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedTab");
            tabs.SelectionMode = SelectionMode.Single;
            tabs.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 0 };
            tabs.ItemTemplate = new DataTemplate(LoadTabTemplate);
            root.Children.Add(tabs);

            sl = new StackLayout { IsVisible = false };

            ScrollUser = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                IsVisible = false,
                Padding = new Thickness(15),
                Margin = new Thickness(0),
                BackgroundColor = Resource<Color>("WhiteBG")
            };
            Grid.SetRow(ScrollUser, 1);

            var fields = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Resource<Color>("WhiteBG")
            };
            AddProfileField(fields, TranslationsStatic.Ime, "Firstname");
            AddProfileField(fields, TranslationsStatic.Prezime, "Surname");
            AddProfileField(fields, TranslationsStatic.Adresa, "Address");
            AddProfileField(fields, TranslationsStatic.Grad, "City");
            AddProfileField(fields, TranslationsStatic.Drzava, "Country");
            AddProfileField(fields, TranslationsStatic.DatumNaRagjanje, "DateOfBirth");
            AddProfileField(fields, TranslationsStatic.LicnaKarta, "IdNumber");
            AddProfileField(fields, TranslationsStatic.MaticenBroj, "EMBG");
            AddProfileField(fields, TranslationsStatic.Telefon, "Phone");
            AddProfileField(fields, TranslationsStatic.KorisnickoIme, "Username");
            AddProfileField(fields, TranslationsStatic.Eposta, "Email");
            ScrollUser.Content = fields;
            sl.Children.Add(ScrollUser);

            GridMyBets = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 1,
                IsVisible = false
            };
            Grid.SetRow(GridMyBets, 1);
            GridMyBets.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridMyBets.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.05, GridUnitType.Star) });
            GridMyBets.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });

            var betsPanel = new StackLayout
            {
                BackgroundColor = Resource<Color>("PrimaryLight"),
                Padding = new Thickness(0)
            };
            Grid.SetRow(betsPanel, 0);
            Grid.SetColumnSpan(betsPanel, 2);

            var betsList = new ListView
            {
                HasUnevenRows = true,
                Margin = new Thickness(0),
                SeparatorColor = Resource<Color>("VoidBlue"),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemTemplate = new DataTemplate(LoadBetTemplate)
            };
            betsList.SetBinding(ListView.ItemsSourceProperty, "FilterData");
            betsPanel.Children.Add(betsList);
            GridMyBets.Children.Add(betsPanel);
            sl.Children.Add(GridMyBets);

            Grid.SetRow(sl, 1);
            root.Children.Add(sl);
            Content = root;
        }

        private static void AddProfileField(StackLayout parent, string caption, string path)
        {
            var captionLabel = new Label { TextColor = Color.White };
            // The "." path with the caption as source shows the caption string itself, not a
            // view-model property.
            captionLabel.SetBinding(Label.TextProperty, new Binding(".", source: caption));
            parent.Children.Add(captionLabel);

            var valueLabel = new Label();
            // Resolves against the inherited page BindingContext, the view model.
            valueLabel.SetBinding(Label.TextProperty, path);

            var valueLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            valueLayout.Children.Add(valueLabel);

            var frame = new Frame
            {
                BorderColor = Resource<Color>("Blue"),
                HeightRequest = 40,
                HasShadow = false,
                Padding = new Thickness(20, 10, 20, 10),
                Margin = new Thickness(0, 0, 0, 15),
                Content = valueLayout
            };
            parent.Children.Add(frame);
        }
    }
}
