/*
 * Shows the promoted matches on the betting home screen and lets the user open a match or pick
 * odds for the ticket. A view model loaded for the app's selected sport supplies the match rows.
 * Each row is built in code as a header with the sport icon, name and date, plus three odds
 * buttons bound by position 0 to 2 of the row's ListCoefficients. Tapping a header opens match
 * details by PID. Tapping an odd toggles it in the local database, then may update the ticket list
 * and broadcast the new pair count to the shell.
 */
using Mobile.Models;
using Mobile.ViewModels;

using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BettingHomeView : ContentView
    {
        /// <summary>
        /// The tap handler searches this view model's DataNajigrani and DataLastMinute lists.
        /// </summary>
        HomePromotedViewModel vm;

        public BettingHomeView()
        {
            InitializeComponent();
            // The same instance is both the binding context and the source the tap handler
            // searches, so the odds shown and the odds toggled come from one place.
            BindingContext = vm = new HomePromotedViewModel();
            vm.InitialOnStart(App.SelectedSportMaster);
        }

        /// <summary>
        /// Opens the tapped match's details; the row item (a Pair) is the tap's parameter.
        /// </summary>
        private async void ButtonMatchDetails_ClickedAsync(object sender, EventArgs e)
        {
            // The cast assumes a tap gesture raised the event. The pattern match skips any
            // parameter that is not a Pair, which CreateMatchCell supplies by binding the
            // parameter to the row itself.
            if (((TappedEventArgs)e).Parameter is Pair pair)
            {
                // The match's PID goes to the details route as the matchId query value.
                await Shell.Current.GoToAsync($"MatchDetailsPage?matchId={pair.PID}");
            }
        }

        /// <summary>
        /// Selects or deselects the tapped odd (a Tipovi, the tap's parameter) on the ticket, as the
        /// offer pages do: the local database first, then the ticket list and the shell counter.
        /// </summary>
        private async void TipButton_Clicked(object sender, EventArgs e)
        {
            // The parameter is the coefficient bound as ListCoefficients[index] in
            // CreateOddButton.
            Tipovi tip = ((TappedEventArgs)e).Parameter as Tipovi;
            if (tip == null)
                return;

            // Finds the Pair by PID, searching DataNajigrani before DataLastMinute and taking the
            // first hit. If neither list holds it, the tapped element's binding context is used.
            Pair selectedPar = vm.DataNajigrani.Concat(vm.DataLastMinute).FirstOrDefault(p => p.PID == tip.PID)
                ?? (((BindableObject)sender).BindingContext as Pair);
            // Resolves the odd again by TID inside the found pair, so the flag that flips is on
            // the list's own object. A missing pair or coefficient gives null and ends the
            // handler.
            Tipovi selectedTip = selectedPar?.ListCoefficients?.FirstOrDefault(t => t.TID == tip.TID);
            if (selectedTip == null)
                return;

            // The record stores the odd's G value as Border alongside its pair and tip ids.
            SelectedTipLocale selTip = new SelectedTipLocale
            {
                ParId = selectedTip.PID,
                TipId = selectedTip.TID,
                Border = selectedTip.G
            };

            // The flag flips only when the database confirms the change.
            if (await App.database.SelectAndDeselct(selTip))
            {
                selectedTip.IsSelected = !selectedTip.IsSelected;
            }

            // This check runs whether or not the database toggled the odd. When it returns false,
            // the ticket list and shell counter are left unchanged. K is converted with the
            // invariant culture, so the result does not depend on the device locale.
            if (TicketSelectedDataViewModel.IsOddSelectable(selectedTip.PID, selectedTip.TID, null, Convert.ToDecimal(selectedTip.K, CultureInfo.InvariantCulture)))
            {
                // isTipSelected carries the flag as it stands after the toggle above. isLive "0"
                // marks the odd as coming from this non-live list.
                TicketSelectedDataViewModel.AddOrRemoveFromTicketList(new TipMin()
                {
                    Sifra = selectedPar.S,
                    ParId = selectedTip.PID,
                    ParNaziv = selectedPar.PN,
                    Granica = selectedTip.G,
                    IgraNaziv = selectedTip.IN,
                    Kvota = Convert.ToDecimal(selectedTip.K, CultureInfo.InvariantCulture),
                    TezOrder = selectedTip.TO,
                    TipPecati = selectedTip.TPGDisplay,
                    isTipSelected = selectedTip.IsSelected,
                    TipId = selectedTip.TID,
                    BegginingTime = selectedPar.DI,
                    LeagueName = selectedPar.LN,
                    isLive = "0"
                });

                // The count is read after the add or remove, so the "ShellCounter" message carries
                // the updated BrPar as text.
                MessagingCenter.Send(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");
            }
        }

        /// <summary>
        /// Looks in this view's own resources first and falls back to the application's resources
        /// for any key not found there.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds one match row with a fixed height of 105. The header row holds the icon plus the
        /// name and date, and the odds row holds three buttons.
        /// </summary>
        private ViewCell CreateMatchCell()
        {
            var headerTap = new TapGestureRecognizer();
            headerTap.Tapped += ButtonMatchDetails_ClickedAsync;
            // Binding the parameter to "." passes the row's own Pair to
            // ButtonMatchDetails_ClickedAsync.
            headerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            var sportIcon = new Image { Margin = new Thickness(4) };
            sportIcon.SetBinding(Image.SourceProperty, "SportIcon");
            Grid.SetColumn(sportIcon, 0);
            Grid.SetRow(sportIcon, 0);

            var matchName = new Label
            {
                Padding = new Thickness(0, 0, 0, 0),
                Style = (Style)GetResource("labelMediumFont"),
                VerticalOptions = LayoutOptions.Center,
                FontFamily = (string)GetResource("Regular"),
                TextColor = (Color)GetResource("Primary"),
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(matchName, 0);
            matchName.SetBinding(Label.TextProperty, "PN");

            var matchDate = new Label
            {
                TextColor = (Color)GetResource("PrimaryLightTimestamp"),
                Style = (Style)GetResource("labelSmallFont"),
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(matchDate, 1);
            matchDate.SetBinding(Label.TextProperty, "DisplayDI");

            // The two equal star rows split the title column between the match name and its date.
            var titleGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) }
                }
            };
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 1);
            titleGrid.Children.Add(matchName);
            titleGrid.Children.Add(matchDate);

            // The 0.15/0.85 star columns give the icon about 15% of the header width.
            var headerGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.85, GridUnitType.Star) }
                }
            };
            Grid.SetRow(headerGrid, 0);
            // The tap is on the whole header grid, so a tap on the icon, name or date opens
            // details.
            headerGrid.GestureRecognizers.Add(headerTap);
            headerGrid.Children.Add(sportIcon);
            headerGrid.Children.Add(titleGrid);

            // The three equal star columns receive the odds buttons by index through
            // Grid.SetColumn in CreateOddButton.
            var oddsGrid = new Grid
            {
                Padding = new Thickness(7, 0, 0, 0),
                Margin = new Thickness(0, 5, 0, 5),
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) }
                }
            };
            Grid.SetRow(oddsGrid, 1);
            // Each index ties the caption, the K property shown and the coefficient used: 0 gives
            // "1" with K0, 1 gives "X" with K1, and 2 gives "2" with K2.
            oddsGrid.Children.Add(CreateOddButton(0, "1", "K0", new Thickness(0)));
            oddsGrid.Children.Add(CreateOddButton(1, "X", "K1", new Thickness(5, 0, 0, 0)));
            oddsGrid.Children.Add(CreateOddButton(2, "2", "K2", new Thickness(5, 0, 0, 0)));

            // The 0.45 and 0.5 star rows make the header slightly shorter than the odds row within
            // the 105 height.
            var rootGrid = new Grid
            {
                BackgroundColor = (Color)GetResource("PrimaryLight"),
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(5, 0, 15, 0),
                Margin = new Thickness(0),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.45, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) }
                }
            };
            rootGrid.Children.Add(headerGrid);
            rootGrid.Children.Add(oddsGrid);

            return new ViewCell
            {
                Height = 105,
                View = rootGrid
            };
        }

        /// <summary>
        /// The index chooses both the grid column and the ListCoefficients element. valuePath names
        /// the row property whose text is shown as the odd's value.
        /// </summary>
        private Frame CreateOddButton(int index, string caption, string valuePath, Thickness margin)
        {
            string coefficientPath = "ListCoefficients[" + index + "]";

            var captionLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = caption,
                Padding = new Thickness(10, 0, 0, 0),
                Margin = new Thickness(0),
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            Grid.SetColumn(captionLabel, 0);

            var valueLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 0, 10, 0),
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            // The value's text color comes from the coefficient, so it can differ per odd, for
            // example when selected.
            valueLabel.SetBinding(Label.TextColorProperty, coefficientPath + ".ButtonTextColor");

            var contentGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                }
            };
            contentGrid.Children.Add(captionLabel);
            contentGrid.Children.Add(valueLabel);

            var tipTap = new TapGestureRecognizer();
            tipTap.Tapped += TipButton_Clicked;
            // The tap parameter is the coefficient object itself, which TipButton_Clicked reads as
            // a Tipovi.
            tipTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, coefficientPath);

            var frame = new Frame
            {
                Padding = new Thickness(0),
                Margin = margin,
                CornerRadius = 5,
                Content = contentGrid
            };
            Grid.SetColumn(frame, index);
            // The background and border colors also come from the same coefficient as the text
            // color.
            frame.SetBinding(VisualElement.BackgroundColorProperty, coefficientPath + ".ButtonColor");
            frame.SetBinding(Frame.BorderColorProperty, coefficientPath + ".BorderButtonColor");
            frame.GestureRecognizers.Add(tipTap);

            return frame;
        }
    }
}
