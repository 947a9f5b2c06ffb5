/*
 * Builds the ticket detail page's visual tree in code: a title, a hidden no-network banner,
 * loading and empty states, a pull-to-refresh list of ticket pairs, and a two-column summary grid
 * with a tappable cashout row. Colors, fonts and styles come from application resources, and
 * content and visibility come from bindings on the BindingContext.
 */
using HtmlAgilityPack;
using Mobile.Controls;
using Mobile.Helpers;
using Mobile.ViewModels;
using Plugin.Connectivity;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Mobile.Helpers.TranslationsStatic;

namespace Mobile.Views
{
    public partial class BetsTicketDetailPage : ContentPage
    {
        /// <summary>
        /// Starts hidden; nothing in the page changes its visibility.
        /// </summary>
        private StackLayout noNetwork;

        public BetsTicketDetailPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SetResource(this, VisualElement.BackgroundColorProperty, "WhiteBG");
            Shell.SetTabBarIsVisible(this, true);
            NavigationPage.SetHasNavigationBar(this, true);

            var titleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            SetResource(titleLabel, VisualElement.StyleProperty, "NavigationTitleLabel");

            var titleView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(-30, 0, 0, 0),
                Children = { titleLabel }
            };
            Shell.SetTitleView(this, titleView);

            noNetwork = new StackLayout
            {
                IsVisible = false,
                Children =
                {
                    new Label
                    {
                        Text = "No Internet Access!",
                        TextColor = Color.White,
                        BackgroundColor = Color.Red,
                        HorizontalTextAlignment = TextAlignment.Center
                    }
                }
            };
            SetResource(noNetwork, VisualElement.BackgroundColorProperty, "WhiteBG");

            var emptyView = new EmptyView();
            emptyView.SetBinding(VisualElement.IsVisibleProperty, "IsEmptySource");

            var loadingIndicator = new ActivityIndicator
            {
                Margin = new Thickness(0, 20, 0, 0)
            };
            SetResource(loadingIndicator, VisualElement.BackgroundColorProperty, "WhiteBG");
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0.5, 0.1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "VisibleLoad");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "VisibleLoad");
            SetResource(loadingIndicator, ActivityIndicator.ColorProperty, "Primary");

            var loadingLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            SetResource(loadingLabel, Label.TextColorProperty, "Primary");
            loadingLabel.SetBinding(Label.TextProperty, "LoadingMessage");

            var loadingPanel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { loadingIndicator, loadingLabel }
            };
            loadingPanel.SetBinding(VisualElement.IsVisibleProperty, "VisibleLoad");

            var pairsList = new ListView
            {
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true
            };
            pairsList.SetBinding(ListView.ItemsSourceProperty, "Data.TiketParovi", BindingMode.TwoWay);
            SetResource(pairsList, VisualElement.BackgroundColorProperty, "WhiteBG");
            pairsList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            pairsList.SetBinding(ListView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);
            SetResource(pairsList, ListView.SeparatorColorProperty, "VoidBlue");
            pairsList.ItemTemplate = new DataTemplate(CreateTicketPairCell);

            var cashoutIndicator = new ActivityIndicator { Scale = 0.5 };
            AbsoluteLayout.SetLayoutFlags(cashoutIndicator, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(cashoutIndicator, new Rectangle(0.5, 0.1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            cashoutIndicator.SetBinding(VisualElement.IsVisibleProperty, "CashoutActivity");
            cashoutIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "CashoutActivity");
            SetResource(cashoutIndicator, ActivityIndicator.ColorProperty, "Primary");

            var cashoutLoadingLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            SetResource(cashoutLoadingLabel, Label.TextColorProperty, "Primary");
            cashoutLoadingLabel.SetBinding(Label.TextProperty, "LoadingMessage");

            var cashoutLoadingPanel = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { cashoutIndicator, cashoutLoadingLabel }
            };
            Grid.SetRow(cashoutLoadingPanel, 0);
            Grid.SetColumnSpan(cashoutLoadingPanel, 2);
            cashoutLoadingPanel.SetBinding(VisualElement.IsVisibleProperty, "CashoutActivity");

            var cashoutErrorLabel = new Label
            {
                Margin = new Thickness(0),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 0, 0, 0),
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(cashoutErrorLabel, 0);
            Grid.SetColumnSpan(cashoutErrorLabel, 2);
            cashoutErrorLabel.SetBinding(Label.TextProperty, "CashoutErrorText");
            cashoutErrorLabel.SetBinding(VisualElement.IsVisibleProperty, "CashoutErrorEnabledLabel");

            var cashoutTitleLabel = new Label
            {
                Text = "Cashout",
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.Black
            };

            var cashoutValueLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black
            };
            cashoutValueLabel.SetBinding(Label.TextProperty, "CashoutValue");

            var cashoutRow = new StackLayout
            {
                Margin = new Thickness(0),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = new Thickness(20, 0, 0, 0),
                Children = { cashoutTitleLabel, cashoutValueLabel }
            };
            Grid.SetRow(cashoutRow, 0);
            Grid.SetColumnSpan(cashoutRow, 2);
            cashoutRow.SetBinding(VisualElement.IsVisibleProperty, "IsCashoutEnabled");

            var cashoutTap = new TapGestureRecognizer();
            cashoutTap.Tapped += TapGestureRecognizer_Tapped;
            cashoutTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "TiketId");
            cashoutRow.GestureRecognizers.Add(cashoutTap);

            var combinationsCaption = CreateSummaryLabel("Regular", LayoutOptions.Start);
            combinationsCaption.SetBinding(Label.TextProperty, new Binding(".", source: Kombinacii));

            var stakeCaption = CreateSummaryLabel("Regular", LayoutOptions.Start);
            stakeCaption.SetBinding(Label.TextProperty, new Binding(".", source: StakeTrans));

            var minWinCaption = CreateSummaryLabel("Regular", LayoutOptions.Start);
            minWinCaption.SetBinding(VisualElement.IsVisibleProperty, "IsMoreThenOneCombination");
            minWinCaption.SetBinding(Label.TextProperty, new Binding(".", source: MinDobivka));

            var maxWinCaption = CreateSummaryLabel("Regular", LayoutOptions.Start);
            maxWinCaption.SetBinding(Label.TextProperty, new Binding(".", source: MaxDobivka));

            var payoutCaption = CreateSummaryLabel("Regular", LayoutOptions.Start);
            payoutCaption.SetBinding(VisualElement.IsVisibleProperty, "IsPayOutTextEnabled");
            payoutCaption.SetBinding(Label.TextProperty, new Binding(".", source: Isplata));

            var captionsPanel = new StackLayout
            {
                Padding = new Thickness(10, 5, 10, 5),
                Spacing = 0,
                Margin = new Thickness(0),
                Children = { combinationsCaption, stakeCaption, minWinCaption, maxWinCaption, payoutCaption }
            };
            Grid.SetRow(captionsPanel, 1);
            Grid.SetColumn(captionsPanel, 0);

            var combinationsValue = CreateSummaryLabel("BoldFont", LayoutOptions.End);
            combinationsValue.SetBinding(Label.TextProperty, "Data.Kombinacii");

            var stakeValue = CreateSummaryLabel("BoldFont", LayoutOptions.End);
            stakeValue.SetBinding(Label.TextProperty, "Data.Uplata");

            var minWinValue = CreateSummaryLabel("BoldFont", LayoutOptions.End);
            minWinValue.SetBinding(VisualElement.IsVisibleProperty, "IsMoreThenOneCombination");
            Grid.SetColumn(minWinValue, 1);
            Grid.SetRow(minWinValue, 3);
            minWinValue.SetBinding(Label.TextProperty, "Data.DobivkaMin");

            var maxWinValue = CreateSummaryLabel("BoldFont", LayoutOptions.End);
            maxWinValue.SetBinding(Label.TextProperty, "Data.DobivkaMax");

            var payoutValue = CreateSummaryLabel("BoldFont", LayoutOptions.End);
            payoutValue.SetBinding(VisualElement.IsVisibleProperty, "IsPayOutTextEnabled");
            payoutValue.SetBinding(Label.TextProperty, "Data.Isplata");

            var valuesPanel = new StackLayout
            {
                Padding = new Thickness(10, 5, 10, 5),
                Spacing = 0,
                Margin = new Thickness(0),
                Children = { combinationsValue, stakeValue, minWinValue, maxWinValue, payoutValue }
            };
            Grid.SetRow(valuesPanel, 1);
            Grid.SetColumn(valuesPanel, 1);

            var summaryGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                }
            };
            summaryGrid.Children.Add(cashoutLoadingPanel);
            summaryGrid.Children.Add(cashoutErrorLabel);
            summaryGrid.Children.Add(cashoutRow);
            summaryGrid.Children.Add(captionsPanel);
            summaryGrid.Children.Add(valuesPanel);

            var summaryPanel = new StackLayout
            {
                Margin = new Thickness(0),
                Spacing = 0,
                Padding = new Thickness(0),
                Children = { summaryGrid }
            };
            SetResource(summaryPanel, VisualElement.BackgroundColorProperty, "LeagueTitle");

            var mainPanel = new StackLayout
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { noNetwork, emptyView, loadingPanel, pairsList, summaryPanel }
            };
            AbsoluteLayout.SetLayoutBounds(mainPanel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainPanel, AbsoluteLayoutFlags.All);
            SetResource(mainPanel, VisualElement.BackgroundColorProperty, "WhiteBG");

            var root = new AbsoluteLayout();
            root.Children.Add(mainPanel);

            Content = root;
        }

        private static Label CreateSummaryLabel(string fontKey, LayoutOptions horizontalOptions)
        {
            var label = new Label
            {
                FontSize = 14,
                HorizontalOptions = horizontalOptions
            };
            SetResource(label, Label.TextColorProperty, "Primary");
            // fontKey names a resource such as "Regular" or "BoldFont", not a font family.
            SetResource(label, Label.FontFamilyProperty, fontKey);
            return label;
        }

        private static void SetResource(BindableObject target, BindableProperty property, string key)
        {
            // Copies the resource value once rather than linking it dynamically, so later changes
            // to the dictionary don't reach the target.
            target.SetValue(property, Application.Current.Resources[key]);
        }

        /// <summary>
        /// One ticket pair row.
        /// </summary>
        private object CreateTicketPairCell()
        {
            return new TicketPairRowTemplate().LoadDataTemplate();
        }

    }
}
