/*
 * Builds a grouped, scrollable list of live matches for one sport, with a row layout chosen per
 * sport, and handles taps on rows and on odds buttons. The constructor loads the view model's
 * groups for the sport id. SelectedSportListViewGet then builds a platform-specific ListView whose
 * item template calls SLayoutMain for every new cell. SLayoutMain creates a fresh set of labels,
 * buttons and status indicators, and AddSportGridBasedOnSportId places them into one sport grid,
 * chosen by the sport id this instance stored. In each row, StatusOdd data triggers decide whether
 * the odds buttons, a lock image or an end-of-game label is visible. Tapping a row opens the match
 * details page, while tapping an odds button toggles the pick in the local database and the ticket
 * and then broadcasts the ticket's pick count.
 */
using FFImageLoading.Forms;
using Mobile.Enums;
using Mobile.Helpers;
using Mobile.LiveModels;
using Mobile.Models;
using Mobile.ViewModels;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using iOS = Xamarin.Forms.PlatformConfiguration.iOS;
using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Mobile.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveSelectedSportView : ContentView
    {
        /// <summary>
        /// Static, so all instances share one value. Each instance keeps its own copy for the
        /// rows it creates.
        /// </summary>
        public static EnumSport SportId { get; set; }

        /// <summary>
        /// Set once from the constructor argument and read by SLayoutMain each time the ListView
        /// creates a cell, so every row of this list gets the same sport layout whatever later
        /// instances write to the static SportId.
        /// </summary>
        private EnumSport sportIdForRows;

        /// <summary>
        /// Builds the list once for the sport given. The sport id is stored in the static SportId
        /// and in this instance before the list exists, because every row template reads it when
        /// a cell is created.
        /// </summary>
        public LiveSelectedSportView(int sportID)
        {
            try
            {
                // Runs before anything touches vm or slSportList, which both of the steps below
                // depend on.
                InitializeComponent();

                // The int is cast without a range check. A number that matches no named EnumSport
                // member is stored as is and only fails later, when a row is built and
                // AddSportGridBasedOnSportId reaches its default case and throws
                // ArgumentOutOfRangeException.
                SportId = (EnumSport)sportID;
                sportIdForRows = (EnumSport)sportID;
                // Blocks until the load for this sport id has completed, so the view model's
                // groups are loaded before the next line assigns them as the list's ItemsSource.
                vm.ExecuteLoadItemsCommand(sportID).GetAwaiter().GetResult();
                // SelectedSportListViewGet is called once per instance, so all of this view's rows
                // live in this single ListView added to slSportList.
                slSportList.Children.Add(SelectedSportListViewGet());
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Handles a tap on a row's outer StackLayout. The tap parameter is the row item's ParId,
        /// bound in CreateStackLayout, and it is turned into a query string for Shell navigation,
        /// e.g. ParId 12345 gives the route LiveMatchDetailsPage?matchId=12345.
        /// </summary>
        private async void OnDetailsStackLayoutClicked(object sender, EventArgs e)
        {
            // Both casts use as, so they rely on this handler being wired only to a
            // TapGestureRecognizer on a StackLayout, which is how CreateStackLayout wires it.
            var tapArgs = e as TappedEventArgs;
            var row = sender as StackLayout;
            // Convert.ToInt32 takes the boxed ParId whether it arrives as a number or as a numeric
            // string. A null parameter converts to 0, so the route would then carry matchId=0.
            var parId = Convert.ToInt32(tapArgs.Parameter);
            var parIdText = parId.ToString();

            // The row's IsEnabled acts as a re-entry guard. While one navigation is awaited the
            // row is disabled, so a quick second tap fails this check instead of pushing the
            // details page twice.
            if (row.IsEnabled)
            {
                row.IsEnabled = false;
                string uri = "LiveMatchDetailsPage?matchId=" + parIdText;

                await Shell.Current.GoToAsync(uri);

                // The row is enabled again only after GoToAsync has completed and control returns
                // here, so the same row can then be tapped again.
                row.IsEnabled = true;
            }
        }

        /// <summary>
        /// Builds the grouped ListView bound to the view model's grouped pairs. Android gets a
        /// plain ListView, and every other platform gets a CustomListView with the iOS plain group
        /// header style. Both use SLayoutMain as the item template, so row content is the same on
        /// each platform, and only the list chrome and group headers differ.
        /// </summary>
        public ListView SelectedSportListViewGet()
        {
            // Only the exact runtime platform string Android takes the first branch. iOS and any
            // other platform fall through to the CustomListView branch below.
            bool devType = Device.RuntimePlatform == "Android" ? true : false;

            if (devType)
            {
                // With RecycleElementAndDataTemplate the ListView reuses existing cells as rows
                // scroll and only switches their binding context. SLayoutMain therefore runs when
                // a new cell is needed, not for every item shown, and every value in a row must
                // come from bindings rather than being set once from an item.
                var list = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
                {
                    SelectionMode = ListViewSelectionMode.None,
                    IsGroupingEnabled = true,
                    HasUnevenRows = true,
                };

                // SeparatorColor and the brush keys below are read straight from Application
                // resources with a cast, so each key must exist and hold a Color, or the cast
                // fails while the list is built.
                list.SeparatorColor = (Color)Application.Current.Resources["VoidBlue"];

                list.Margin = 0;
                list.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
                // With IsGroupingEnabled, each element of LivePairsSelectedSportGrouped is treated
                // as a group. Its Key feeds the header template, and its items become the rows
                // rendered by the item template.
                list.ItemsSource = vm.LivePairsSelectedSportGrouped;

                // The Android group header is a label inside a StackLayout in a 40-unit cell. It
                // shows the group's Key in the Primary color, with 10 units of left and top
                // padding, and cuts long keys with a trailing ellipsis.
                list.GroupHeaderTemplate = new DataTemplate(() =>
                {
                    var layout = new StackLayout();
                    // The wrapper is marked headless so Xamarin.Forms can leave this layout out of
                    // the native view tree, since it only carries the label.
                    CompressedLayout.SetIsHeadless(layout, true);

                    var lbl = new Label();
                    lbl.TextColor = (Color)Application.Current.Resources["Primary"];
                    lbl.Padding = new Thickness(10, 10, 0, 0);
                    lbl.VerticalOptions = LayoutOptions.Center;
                    lbl.SetBinding(Label.TextProperty,
                             new Binding("Key"));
                    lbl.LineBreakMode = LineBreakMode.TailTruncation;
                    layout.Children.Add(lbl);

                    return new ViewCell
                    {
                        Height = 40,
                        View = layout
                    };
                });

                // Each time the ListView asks for a new cell, a new ViewCell and a complete row
                // from SLayoutMain are made, so controls are never shared between two cells.
                list.ItemTemplate = new DataTemplate(() =>
                {
                    return new ViewCell { View = SLayoutMain() };
                });

                return list;
            }

            // The non-Android list uses the same caching strategy, grouping, uneven rows and item
            // source, fills the available height, and unlike the Android list also gets the
            // WhiteBG background.
            var iosList = new CustomListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                SelectionMode = ListViewSelectionMode.None,
                IsGroupingEnabled = true,
                HasUnevenRows = true,
                Margin = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            iosList.BackgroundColor = (Color)Application.Current.Resources["WhiteBG"];
            iosList.SeparatorColor = (Color)Application.Current.Resources["VoidBlue"];

            iosList.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            iosList.ItemsSource = vm.LivePairsSelectedSportGrouped;

            // The iOS-side header is the label itself placed in a 30-unit ViewCell, with a WhiteBG
            // background, 15-point Primary text and padding of 15 on the left, 9 at top and right
            // and 10 at the bottom.
            iosList.GroupHeaderTemplate = new DataTemplate(() =>
            {
                this.Margin = 0;
                this.Padding = new Thickness(0, 0, 0, 0);
                Label lbl = new Label();


                lbl.VerticalOptions = LayoutOptions.FillAndExpand;
                lbl.BackgroundColor = (Color)Application.Current.Resources["WhiteBG"];
                lbl.TextColor = (Color)Application.Current.Resources["Primary"];
                lbl.Margin = 0;
                lbl.FontSize = 15;
                lbl.Padding = new Thickness(15, 9, 9, 10);
                lbl.VerticalOptions = LayoutOptions.Center;

                // The header text comes from the group's Key, as on Android, so both platforms
                // title groups from the same property.
                lbl.SetBinding(Label.TextProperty,
                         new Binding("Key"));
                lbl.LineBreakMode = LineBreakMode.TailTruncation;

                return new ViewCell
                {
                    Height = 30,
                    View = lbl
                };
            });


            // Same item template as the Android branch, so any change to row content belongs in
            // SLayoutMain rather than here.
            iosList.ItemTemplate = new DataTemplate(() =>
            {
                return new ViewCell { View = SLayoutMain() };
            });

            // Applies the iOS-specific plain group header style through the On<iOS>
            // platform-configuration API. Platform configuration calls like this take effect only
            // on iOS.
            iOSSpecific.ListView.SetGroupHeaderStyle(iosList.On<iOS>(), iOSSpecific.GroupHeaderStyle.Plain);

            return iosList;
        }

        /// <summary>
        /// Row layout for football and the sports mapped to it: names in column 0, red-card badges
        /// in column 1, game score in column 2, and odds, lock image and end label stacked in
        /// column 3. The columns split 3.6:0.3:0.7:5.4 out of 10, so a 300-unit wide row gives 108,
        /// 9, 21 and 162 units. Rows split 3.5:3.5:3, about 19.25, 19.25 and 16.5 of the 55-unit
        /// height.
        /// </summary>
        public Grid SelectedSportGridGetFootball(GridSportLiveSelectedSport gridSport)
        {
            Grid grid = new Grid()
            {
                BackgroundColor = (Color)Application.Current.Resources["WhiteBG"],

                HeightRequest = 55,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = {
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength(3.6, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(0.3, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(0.7, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(5.4, GridUnitType.Star) },
                    }
            };

            CompressedLayout.SetIsHeadless(grid, true);

            // The host red-card badge is white text on red, kept small (11-point font and 2 units
            // of side padding) so it fits the narrow 0.3-weight column.
            Label resultRedCardsHost = new Label()
            {
                BackgroundColor = Color.Red,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,

                Padding = new Thickness(2, 0, 2, 0),
                FontSize = 11
            };

            resultRedCardsHost.SetBinding(Label.TextProperty,
                new Binding("RedCardsHost"));

            // This trigger watches the label's own Text. When the bound RedCardsHost text equals
            // the string 0, both background and text become transparent, so a count of 0 shows
            // nothing while a count of 2 shows a red badge reading 2. The badge's cell space stays
            // reserved in both cases.
            var rrchost = new Trigger(typeof(Label))
            {
                Property = Label.TextProperty,
                Value = "0",
            };

            var rrchost1 = new Setter { Property = Label.BackgroundColorProperty, Value = Color.Transparent };
            var rrchost2 = new Setter { Property = Label.TextColorProperty, Value = Color.Transparent };

            rrchost.Setters.Add(rrchost1);
            rrchost.Setters.Add(rrchost2);

            resultRedCardsHost.Triggers.Add(rrchost);

            Label resultRedCardsVisitor = new Label()
            {
                BackgroundColor = Color.Red,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,

                Padding = new Thickness(2, 0, 2, 0),
                FontSize = 11
            };

            resultRedCardsVisitor.SetBinding(Label.TextProperty,
                new Binding("RedCardsVisitor"));

            // Same rule for the visitor badge: text 0 makes it transparent, and any other text
            // shows the red badge.
            var rrcvisitor = new Trigger(typeof(Label))
            {
                Property = Label.TextProperty,
                Value = "0",
            };

            var rrcvisitor1 = new Setter { Property = Label.BackgroundColorProperty, Value = Color.Transparent };
            var rrcvisitor2 = new Setter { Property = Label.TextColorProperty, Value = Color.Transparent };

            rrcvisitor.Setters.Add(rrcvisitor1);
            rrcvisitor.Setters.Add(rrcvisitor2);

            resultRedCardsVisitor.Triggers.Add(rrcvisitor);

            // The footer label shows the current minute of play in the small timestamp style,
            // aligned to the bottom of row 2 and cut with an ellipsis when too long.
            Label inplay = new Label();
            inplay.Style = (Style)Application.Current.Resources["labelSmallFont"];
            inplay.TextColor = (Color)Application.Current.Resources["PrimaryLightTimestamp"];
            inplay.LineBreakMode = LineBreakMode.TailTruncation;
            inplay.HorizontalTextAlignment = TextAlignment.Start;
            inplay.VerticalTextAlignment = TextAlignment.End;
            inplay.HorizontalOptions = LayoutOptions.FillAndExpand;
            inplay.Padding = new Thickness(0, 0, 5, 0);

            inplay.SetBinding(Label.TextProperty,
                                new Binding("ActualMinuteOfPlay"));

            // hostName and visitorName are created in SLayoutMain and only placed here. Each row
            // gets its own instances, so adding them to this grid does not take them from another
            // row.
            grid.Children.Add(gridSport.hostName, 0, 0);
            grid.Children.Add(gridSport.visitorName, 0, 1);

            grid.Children.Add(inplay, 0, 2);
            grid.Children.Add(resultRedCardsHost, 1, 0);
            grid.Children.Add(resultRedCardsVisitor, 1, 1);

            // Spans columns 0 to 2 so the minute text can run under names, badges and score but
            // stops at the odds column.
            Grid.SetColumnSpan(inplay, 3);
            grid.Children.Add(gridSport.resultGameHost, 2, 0);
            grid.Children.Add(gridSport.resultGameVisitor, 2, 1);

            // The odds area starts hidden, and only the StatusOdd trigger attached below can show
            // it.
            var point = new Grid()
            {
                IsVisible = false,
                ColumnDefinitions = {
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                    }
            };
            // Three equal thirds hold the three outcome buttons, bound to Tipovi entries 0, 1 and
            // 2 of the row's item.
            point.Children.Add(gridSport.coefficientOne, 0, 0);
            point.Children.Add(gridSport.coefficientTwo, 1, 0);
            point.Children.Add(gridSport.coefficientThree, 2, 0);

            grid.Children.Add(point, 3, 0);
            Grid.SetRowSpan(point, 3);
            // After this call the odds grid is visible only while StatusOdd is 0, so a row with
            // any other status shows no odds buttons.
            SetTriggersForCoefficints(point);

            // The lock image and end label are added after the odds grid in the same cell, so they
            // are drawn above it. Their triggers show the image at StatusOdd 1 and the label at
            // StatusOdd 2, while the odds need 0, so at most one of the three is visible at a
            // time.
            grid.Children.Add(gridSport.imageClosed, 3, 0);
            Grid.SetRowSpan(gridSport.imageClosed, 3);

            grid.Children.Add(gridSport.finishLabel, 3, 0);
            Grid.SetRowSpan(gridSport.finishLabel, 3);

            return grid;
        }

        /// <summary>
        /// Row layout used for volleyball, snooker, table tennis and badminton: names, serve icons,
        /// current points, set score and a two-button odds area. The columns split
        /// 4.7:0.5:0.6:0.6:3.6 out of 10, so on a 300-unit row the names get 141 units and the
        /// status column 108.
        /// </summary>
        public Grid SelectedSportGridGetTableTennis(GridSportLiveSelectedSport gridSport)
        {
            Grid grid = new Grid()
            {
                HeightRequest = 55,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = {
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength(4.7, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(0.5, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(0.6, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(0.6, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(3.6, GridUnitType.Star) },
                    }
            };

            CompressedLayout.SetIsHeadless(grid, true);

            // The host serve icon is a 10 by 10 image whose Source is bound to HostServeIcon, so
            // the row item decides per row which image, if any, appears.
            var tableTennisServeIconHost = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 10,
                WidthRequest = 10
            };

            tableTennisServeIconHost.SetBinding(Image.SourceProperty,
                                            new Binding("HostServeIcon"));

            var tableTennisServeIconVisitor = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 10,
                WidthRequest = 10
            };

            tableTennisServeIconVisitor.SetBinding(Image.SourceProperty,
                                            new Binding("VisitorServeIcon"));

            // The footer shows ActualPeriod rather than a minute, because these sports are tracked
            // by period or set.
            Label resultMatchActualPeriod = new Label();
            resultMatchActualPeriod.Style = (Style)Application.Current.Resources["labelSmallFont"];
            resultMatchActualPeriod.TextColor = (Color)Application.Current.Resources["PrimaryLightTimestamp"];
            resultMatchActualPeriod.LineBreakMode = LineBreakMode.TailTruncation;
            resultMatchActualPeriod.HorizontalTextAlignment = TextAlignment.Start;
            resultMatchActualPeriod.VerticalTextAlignment = TextAlignment.End;

            resultMatchActualPeriod.SetBinding(Label.TextProperty,
                                new Binding("ActualPeriod"));

            // Set scores use the Accent color and the condensed font, while the point labels below
            // use Primary, so the two scores side by side are told apart by color.
            Label resultSetHost = new Label();
            resultSetHost.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultSetHost.TextColor = (Color)Application.Current.Resources["Accent"];
            resultSetHost.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultSetHost.LineBreakMode = LineBreakMode.TailTruncation;
            resultSetHost.HorizontalTextAlignment = TextAlignment.Center;
            resultSetHost.VerticalTextAlignment = TextAlignment.Start;

            resultSetHost.SetBinding(Label.TextProperty,
                new Binding("ResultSetHost"));

            Label resultSetVisitor = new Label();
            resultSetVisitor.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultSetVisitor.TextColor = (Color)Application.Current.Resources["Accent"];
            resultSetVisitor.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultSetVisitor.LineBreakMode = LineBreakMode.TailTruncation;
            resultSetVisitor.HorizontalTextAlignment = TextAlignment.Center;
            resultSetVisitor.VerticalTextAlignment = TextAlignment.Start;

            resultSetVisitor.SetBinding(Label.TextProperty,
                new Binding("ResultSetVisitor"));

            Label resultPointHost = new Label();
            resultPointHost.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultPointHost.TextColor = (Color)Application.Current.Resources["Primary"];
            resultPointHost.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultPointHost.LineBreakMode = LineBreakMode.TailTruncation;
            resultPointHost.HorizontalTextAlignment = TextAlignment.Center;
            resultPointHost.VerticalTextAlignment = TextAlignment.Start;

            resultPointHost.SetBinding(Label.TextProperty,
                new Binding("ResultPointHost"));

            Label resultPointVisitor = new Label();
            resultPointVisitor.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultPointVisitor.TextColor = (Color)Application.Current.Resources["Primary"];
            resultPointVisitor.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultPointVisitor.LineBreakMode = LineBreakMode.TailTruncation;
            resultPointVisitor.HorizontalTextAlignment = TextAlignment.Center;
            resultPointVisitor.VerticalTextAlignment = TextAlignment.Start;

            resultPointVisitor.SetBinding(Label.TextProperty,
                                new Binding("ResultPointVisitor"));

            grid.Children.Add(gridSport.hostName, 0, 0);
            grid.Children.Add(gridSport.visitorName, 0, 1);

            // The icon that binds HostServeIcon sits in row 0, level with the host name,
            // and the visitor icon sits level with the visitor name.
            grid.Children.Add(tableTennisServeIconVisitor, 1, 1);
            grid.Children.Add(tableTennisServeIconHost, 1, 0);

            // Current points go in column 2 and set counts in column 3, each with the host in row
            // 0 and the visitor in row 1.
            grid.Children.Add(resultPointHost, 2, 0);
            grid.Children.Add(resultPointVisitor, 2, 1);

            grid.Children.Add(resultSetHost, 3, 0);
            grid.Children.Add(resultSetVisitor, 3, 1);

            grid.Children.Add(resultMatchActualPeriod, 0, 2);
            // Spans columns 0 to 3 and leaves column 4 free for the odds and status indicators.
            Grid.SetColumnSpan(resultMatchActualPeriod, 4);

            // Here the lock image and end label are added before the odds grid, so the odds grid
            // is drawn on top. It is visible only at StatusOdd 0, when both of the others are
            // hidden, so this order does not change what shows.
            grid.Children.Add(gridSport.imageClosed, 4, 0);
            Grid.SetRowSpan(gridSport.imageClosed, 3);
            grid.Children.Add(gridSport.finishLabel, 4, 0);
            Grid.SetRowSpan(gridSport.finishLabel, 3);

            // Two equal halves hold the host and visitor outcome buttons: coefficientOne goes left
            // and coefficientThree goes right.
            var point = new Grid()
            {
                IsVisible = false,
                ColumnDefinitions = {
                        new ColumnDefinition {Width= new GridLength(5, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(5, GridUnitType.Star)},
                    }
            };
            point.Children.Add(gridSport.coefficientOne, 0, 0);
            point.Children.Add(gridSport.coefficientThree, 1, 0);

            grid.Children.Add(point, 4, 0);
            Grid.SetRowSpan(point, 3);
            // The same StatusOdd trigger as in the other layouts shows these two buttons only
            // while the odds are open.
            SetTriggersForCoefficints(point);

            return grid;
        }

        /// <summary>
        /// Tennis row: like the table tennis layout but with an extra game score column. The split
        /// is names 3.9, serve icon 0.5, points 0.8, games 0.6, sets 0.6 and status 3.6, out of 10.
        /// </summary>
        public Grid SelectedSportGridGetTennis(GridSportLiveSelectedSport gridSport)
        {
            Grid grid = new Grid()
            {
                HeightRequest = 55,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = {
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength(3.9, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(0.5, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(0.8, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(0.6, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(0.6, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(3.6, GridUnitType.Star) },
                    }
            };

            CompressedLayout.SetIsHeadless(grid, true);

            // Serve icons are 10 by 10 images bound to HostServeIcon and VisitorServeIcon, as in
            // the table tennis layout.
            var TennisServeIconHost = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 10,
                WidthRequest = 10
            };

            TennisServeIconHost.SetBinding(Image.SourceProperty,
                                            new Binding("HostServeIcon"));

            var TennisServeIconVisitor = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 10,
                WidthRequest = 10
            };

            TennisServeIconVisitor.SetBinding(Image.SourceProperty,
                                            new Binding("VisitorServeIcon"));

            // As in table tennis, the host serve icon is in row 0 and the visitor icon in row 1.
            grid.Children.Add(TennisServeIconVisitor, 1, 1);
            grid.Children.Add(TennisServeIconHost, 1, 0);

            grid.Children.Add(gridSport.hostName, 0, 0);
            grid.Children.Add(gridSport.visitorName, 0, 1);

            // The footer period label is built the same way as in the table tennis layout.
            Label resultMatchActualPeriod = new Label();
            resultMatchActualPeriod.Style = (Style)Application.Current.Resources["labelSmallFont"];
            resultMatchActualPeriod.TextColor = (Color)Application.Current.Resources["PrimaryLightTimestamp"];
            resultMatchActualPeriod.LineBreakMode = LineBreakMode.TailTruncation;
            resultMatchActualPeriod.HorizontalTextAlignment = TextAlignment.Start;
            resultMatchActualPeriod.VerticalTextAlignment = TextAlignment.End;

            resultMatchActualPeriod.SetBinding(Label.TextProperty,
                                new Binding("ActualPeriod"));

            resultMatchActualPeriod.SetBinding(Label.TextProperty,
                                new Binding("ActualPeriod"));

            grid.Children.Add(resultMatchActualPeriod, 0, 2);
            // Spans columns 0 to 2 (names, serve icons and points), so the period text ends before
            // the games column.
            Grid.SetColumnSpan(resultMatchActualPeriod, 3);

            Label resultPointHost = new Label();
            resultPointHost.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultPointHost.TextColor = (Color)Application.Current.Resources["Primary"];
            resultPointHost.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultPointHost.LineBreakMode = LineBreakMode.TailTruncation;
            resultPointHost.HorizontalTextAlignment = TextAlignment.Center;
            resultPointHost.VerticalTextAlignment = TextAlignment.Start;

            resultPointHost.SetBinding(Label.TextProperty,
                new Binding("ResultPointHost"));

            Label resultPointVisitor = new Label();
            resultPointVisitor.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultPointVisitor.TextColor = (Color)Application.Current.Resources["Primary"];
            resultPointVisitor.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultPointVisitor.LineBreakMode = LineBreakMode.TailTruncation;
            resultPointVisitor.HorizontalTextAlignment = TextAlignment.Center;
            resultPointVisitor.VerticalTextAlignment = TextAlignment.Start;

            resultPointVisitor.SetBinding(Label.TextProperty,
                                new Binding("ResultPointVisitor"));

            grid.Children.Add(resultPointHost, 2, 0);
            grid.Children.Add(resultPointVisitor, 2, 1);

            // The games column uses the shared result labels from SLayoutMain, which bind
            // ResultGameHost and ResultGameVisitor.
            grid.Children.Add(gridSport.resultGameHost, 3, 0);
            grid.Children.Add(gridSport.resultGameVisitor, 3, 1);

            Label resultSetHost = new Label();
            resultSetHost.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultSetHost.TextColor = (Color)Application.Current.Resources["Accent"];
            resultSetHost.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultSetHost.LineBreakMode = LineBreakMode.TailTruncation;
            resultSetHost.HorizontalTextAlignment = TextAlignment.Center;
            resultSetHost.VerticalTextAlignment = TextAlignment.Start;

            resultSetHost.SetBinding(Label.TextProperty,
                new Binding("ResultSetHost"));

            Label resultSetVisitor = new Label();
            resultSetVisitor.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultSetVisitor.TextColor = (Color)Application.Current.Resources["Accent"];
            resultSetVisitor.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultSetVisitor.LineBreakMode = LineBreakMode.TailTruncation;
            resultSetVisitor.HorizontalTextAlignment = TextAlignment.Center;
            resultSetVisitor.VerticalTextAlignment = TextAlignment.Start;

            resultSetVisitor.SetBinding(Label.TextProperty,
                new Binding("ResultSetVisitor"));

            // Sets go in column 4, just left of the status column, with Accent color as in the
            // table tennis layout.
            grid.Children.Add(resultSetHost, 4, 0);
            grid.Children.Add(resultSetVisitor, 4, 1);

            grid.Children.Add(gridSport.imageClosed, 5, 0);
            Grid.SetRowSpan(gridSport.imageClosed, 3);
            grid.Children.Add(gridSport.finishLabel, 5, 0);
            Grid.SetRowSpan(gridSport.finishLabel, 3);

            // A two-way odds area, like the table tennis one, with coefficientOne on the left and
            // coefficientThree on the right.
            var point = new Grid()
            {
                IsVisible = false,
                ColumnDefinitions = {
                        new ColumnDefinition {Width= new GridLength(5, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(5, GridUnitType.Star)},
                    }
            };
            point.Children.Add(gridSport.coefficientOne, 0, 0);
            point.Children.Add(gridSport.coefficientThree, 1, 0);

            grid.Children.Add(point, 5, 0);
            Grid.SetRowSpan(point, 3);

            grid.Children.Add(gridSport.imageClosed, 5, 0);
            Grid.SetRowSpan(gridSport.imageClosed, 3);

            grid.Children.Add(gridSport.finishLabel, 5, 0);
            Grid.SetRowSpan(gridSport.finishLabel, 3);

            // The trigger is attached after the odds grid is already in the row. Triggers are
            // evaluated against the binding context whenever it is set or changes, so this order
            // makes no difference.
            SetTriggersForCoefficints(point);
            return grid;
        }

        /// <summary>
        /// Basketball row: names in column 0, a single points column of weight 1 bound to
        /// ResultPointHost and ResultPointVisitor, and a three-way odds column. The split is
        /// 3.6:1:5.4 out of 10, so a 300-unit row gives 108, 30 and 162 units.
        /// </summary>
        public Grid SelectedSportGridGetBasketball(GridSportLiveSelectedSport gridSport)
        {
            Grid grid = new Grid()
            {
                HeightRequest = 55,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = {
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength(3.6, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(5.4, GridUnitType.Star) },
                    }
            };

            CompressedLayout.SetIsHeadless(grid, true);

            // The footer shows ActualMinuteOfPlay in the small timestamp style, as in the football
            // layout.
            Label inplay = new Label();
            inplay.Style = (Style)Application.Current.Resources["labelSmallFont"];
            inplay.TextColor = (Color)Application.Current.Resources["PrimaryLightTimestamp"];
            inplay.LineBreakMode = LineBreakMode.TailTruncation;
            inplay.HorizontalTextAlignment = TextAlignment.Start;
            inplay.VerticalTextAlignment = TextAlignment.End;

            inplay.SetBinding(Label.TextProperty,
                                new Binding("ActualMinuteOfPlay"));

            grid.Children.Add(gridSport.hostName, 0, 0);
            grid.Children.Add(gridSport.visitorName, 0, 1);
            grid.Children.Add(inplay, 0, 2);
            // Spans columns 0 and 1, so the minute text can use the width under both names and
            // points.
            Grid.SetColumnSpan(inplay, 2);

            Label resultPointHost = new Label();
            resultPointHost.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultPointHost.TextColor = (Color)Application.Current.Resources["Primary"];
            resultPointHost.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultPointHost.LineBreakMode = LineBreakMode.TailTruncation;
            resultPointHost.HorizontalTextAlignment = TextAlignment.Center;
            resultPointHost.VerticalTextAlignment = TextAlignment.Start;

            resultPointHost.SetBinding(Label.TextProperty,
                new Binding("ResultPointHost"));

            Label resultPointVisitor = new Label();
            resultPointVisitor.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultPointVisitor.TextColor = (Color)Application.Current.Resources["Primary"];
            resultPointVisitor.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultPointVisitor.LineBreakMode = LineBreakMode.TailTruncation;
            resultPointVisitor.HorizontalTextAlignment = TextAlignment.Center;
            resultPointVisitor.VerticalTextAlignment = TextAlignment.Start;

            resultPointVisitor.SetBinding(Label.TextProperty,
                new Binding("ResultPointVisitor"));

            // Points sit beside the names, host in row 0 and visitor in row 1.
            grid.Children.Add(resultPointHost, 1, 0);
            grid.Children.Add(resultPointVisitor, 1, 1);

            var point = new Grid()
            {
                IsVisible = false,
                ColumnDefinitions = {
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                    }
            };
            point.Children.Add(gridSport.coefficientOne, 0, 0);
            point.Children.Add(gridSport.coefficientTwo, 1, 0);
            point.Children.Add(gridSport.coefficientThree, 2, 0);

            // The lock image and end label go in first, and the odds grid is added last on top in
            // column 2. Their triggers need StatusOdd 1, 2 and 0 respectively, so only one of them
            // is ever visible and the draw order does not matter.
            grid.Children.Add(gridSport.imageClosed, 2, 0);
            Grid.SetRowSpan(gridSport.imageClosed, 3);

            grid.Children.Add(gridSport.finishLabel, 2, 0);
            Grid.SetRowSpan(gridSport.finishLabel, 3);

            grid.Children.Add(point, 2, 0);
            Grid.SetRowSpan(point, 3);
            // The trigger is attached after the odds grid is placed; what shows still depends only
            // on the row item's StatusOdd.
            SetTriggersForCoefficints(point);

            return grid;
        }

        public Grid SelectedSportGridGetFutsal(GridSportLiveSelectedSport gridSport)
        {
            Grid grid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            Label resultMatchActualPeriod = new Label();
            resultMatchActualPeriod.Style = (Style)Application.Current.Resources["labelSmallFont"];
            resultMatchActualPeriod.TextColor = (Color)Application.Current.Resources["PrimaryLightTimestamp"];
            resultMatchActualPeriod.LineBreakMode = LineBreakMode.TailTruncation;
            resultMatchActualPeriod.HorizontalTextAlignment = TextAlignment.Start;
            resultMatchActualPeriod.VerticalTextAlignment = TextAlignment.End;

            resultMatchActualPeriod.SetBinding(Label.TextProperty,
                                new Binding("ActualMinuteOfPlay"));

            RowDefinitionCollection rows = new RowDefinitionCollection();

            rows.Add(new RowDefinition() { Height = 55 });
            rows.Add(new RowDefinition() { Height = 55 });

            grid.Children.Add(gridSport.hostName, 0, 1);
            grid.Children.Add(gridSport.resultGameVisitor, 0, 2);

            return grid;
        }

        /// <summary>
        /// Baseball row: names, a points column and a two-way odds column, split 4.9:1.5:3.6 out of
        /// 10. The footer shows ActualPeriod rather than a minute.
        /// </summary>
        public Grid SelectedSportGridBaseball(GridSportLiveSelectedSport gridSport)
        {
            Grid grid = new Grid()
            {
                HeightRequest = 55,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = {
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength(4.9, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(1.5, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(3.6, GridUnitType.Star) },
                    }
            };

            CompressedLayout.SetIsHeadless(grid, true);

            grid.Children.Add(gridSport.hostName, 0, 0);
            grid.Children.Add(gridSport.visitorName, 0, 1);

            Label inplay = new Label();
            inplay.Style = (Style)Application.Current.Resources["labelSmallFont"];
            inplay.TextColor = (Color)Application.Current.Resources["PrimaryLightTimestamp"];
            inplay.LineBreakMode = LineBreakMode.TailTruncation;
            inplay.HorizontalTextAlignment = TextAlignment.Start;
            inplay.VerticalTextAlignment = TextAlignment.End;

            inplay.SetBinding(Label.TextProperty,
                                new Binding("ActualPeriod"));

            grid.Children.Add(inplay, 0, 2);
            // Spans the names and points columns, leaving the status column to the right clear.
            Grid.SetColumnSpan(inplay, 2);

            Label resultPointHost = new Label();
            resultPointHost.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultPointHost.TextColor = (Color)Application.Current.Resources["Primary"];
            resultPointHost.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultPointHost.LineBreakMode = LineBreakMode.TailTruncation;
            resultPointHost.HorizontalTextAlignment = TextAlignment.Center;
            resultPointHost.VerticalTextAlignment = TextAlignment.Start;

            resultPointHost.SetBinding(Label.TextProperty,
                new Binding("ResultPointHost"));

            Label resultPointVisitor = new Label();
            resultPointVisitor.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultPointVisitor.TextColor = (Color)Application.Current.Resources["Primary"];
            resultPointVisitor.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultPointVisitor.LineBreakMode = LineBreakMode.TailTruncation;
            resultPointVisitor.HorizontalTextAlignment = TextAlignment.Center;
            resultPointVisitor.VerticalTextAlignment = TextAlignment.Start;

            resultPointVisitor.SetBinding(Label.TextProperty,
                                new Binding("ResultPointVisitor"));

            grid.Children.Add(resultPointHost, 1, 0);
            grid.Children.Add(resultPointVisitor, 1, 1);

            // Two equal halves hold the host and visitor outcome buttons, as in the tennis and
            // table tennis layouts.
            var point = new Grid()
            {
                IsVisible = false,
                ColumnDefinitions = {
                        new ColumnDefinition {Width= new GridLength(5, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(5, GridUnitType.Star)},
                    }
            };
            point.Children.Add(gridSport.coefficientOne, 0, 0);
            point.Children.Add(gridSport.coefficientThree, 1, 0);

            // The odds grid is added before the lock image and end label, so those two are drawn
            // above it. Their triggers keep only one of the three visible at a time.
            grid.Children.Add(point, 2, 0);
            Grid.SetRowSpan(point, 3);

            grid.Children.Add(gridSport.imageClosed, 2, 0);
            Grid.SetRowSpan(gridSport.imageClosed, 3);

            grid.Children.Add(gridSport.finishLabel, 2, 0);
            Grid.SetRowSpan(gridSport.finishLabel, 3);

            SetTriggersForCoefficints(point);
            return grid;
        }

        /// <summary>
        /// American football row: it uses the same column split as the football layout, but column
        /// 1 holds no badges. Points come from ResultPointHost and ResultPointVisitor in column 2,
        /// and the odds, lock image and end label share column 3.
        /// </summary>
        public Grid SelectedSportGridGetAmericanFootball(GridSportLiveSelectedSport gridSport)
        {
            Grid grid = new Grid()
            {
                HeightRequest = 55,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = {
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength(3.6, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(0.3, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(0.7, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(5.4, GridUnitType.Star) },
                    }
            };

            CompressedLayout.SetIsHeadless(grid, true);

            Label inplay = new Label();
            inplay.Style = (Style)Application.Current.Resources["labelSmallFont"];
            inplay.TextColor = (Color)Application.Current.Resources["PrimaryLightTimestamp"];
            inplay.LineBreakMode = LineBreakMode.TailTruncation;
            inplay.HorizontalTextAlignment = TextAlignment.Start;
            inplay.VerticalTextAlignment = TextAlignment.End;

            inplay.SetBinding(Label.TextProperty,
                new Binding("ActualMinuteOfPlay"));

            grid.Children.Add(gridSport.hostName, 0, 0);
            grid.Children.Add(gridSport.visitorName, 0, 1);

            // Right padding of 5 keeps the minute text off the column edge before tail truncation
            // starts.
            inplay.Padding = new Thickness(0, 0, 5, 0);
            grid.Children.Add(inplay, 0, 2);
            // Spans columns 0 and 1, stopping at the points column.
            Grid.SetColumnSpan(inplay, 2);

            Label resultPointHost = new Label();
            resultPointHost.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultPointHost.TextColor = (Color)Application.Current.Resources["Primary"];
            resultPointHost.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultPointHost.LineBreakMode = LineBreakMode.TailTruncation;
            resultPointHost.HorizontalTextAlignment = TextAlignment.Center;
            resultPointHost.VerticalTextAlignment = TextAlignment.Start;

            resultPointHost.SetBinding(Label.TextProperty,
                new Binding("ResultPointHost"));

            Label resultPointVisitor = new Label();
            resultPointVisitor.Style = (Style)Application.Current.Resources["labelMediumFont"];
            resultPointVisitor.TextColor = (Color)Application.Current.Resources["Primary"];
            resultPointVisitor.FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString();
            resultPointVisitor.LineBreakMode = LineBreakMode.TailTruncation;
            resultPointVisitor.HorizontalTextAlignment = TextAlignment.Center;
            resultPointVisitor.VerticalTextAlignment = TextAlignment.Start;

            resultPointVisitor.SetBinding(Label.TextProperty,
                                new Binding("ResultPointVisitor"));

            grid.Children.Add(resultPointHost, 2, 0);
            grid.Children.Add(resultPointVisitor, 2, 1);

            var point = new Grid()
            {
                IsVisible = false,
                ColumnDefinitions = {
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                    }
            };
            point.Children.Add(gridSport.coefficientOne, 0, 0);
            point.Children.Add(gridSport.coefficientTwo, 1, 0);
            point.Children.Add(gridSport.coefficientThree, 2, 0);

            // The odds grid goes in before the lock image and end label, so those are drawn over
            // it, and the StatusOdd triggers keep only one visible.
            grid.Children.Add(point, 3, 0);
            Grid.SetRowSpan(point, 3);
            SetTriggersForCoefficints(point);

            grid.Children.Add(gridSport.imageClosed, 3, 0);
            Grid.SetRowSpan(gridSport.imageClosed, 3);

            grid.Children.Add(gridSport.finishLabel, 3, 0);
            Grid.SetRowSpan(gridSport.finishLabel, 3);

            return grid;
        }

        /// <summary>
        /// Ice hockey row: it uses the football column split with column 1 left empty, game scores
        /// in column 2, and three-way odds plus the lock image and end label in column 3.
        /// </summary>
        public Grid SelectedSportGridGetIceHockey(GridSportLiveSelectedSport gridSport)
        {
            Grid grid = new Grid()
            {
                HeightRequest = 55,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = {
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength(3.6, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(0.3, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(0.7, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(5.4, GridUnitType.Star) },
                    }
            };

            CompressedLayout.SetIsHeadless(grid, true);

            Label inplay = new Label();
            inplay.Style = (Style)Application.Current.Resources["labelSmallFont"];
            inplay.TextColor = (Color)Application.Current.Resources["PrimaryLightTimestamp"];
            inplay.LineBreakMode = LineBreakMode.TailTruncation;
            inplay.HorizontalTextAlignment = TextAlignment.Start;
            inplay.VerticalTextAlignment = TextAlignment.End;

            inplay.SetBinding(Label.TextProperty,
                new Binding("ActualMinuteOfPlay"));

            grid.Children.Add(gridSport.hostName, 0, 0);
            grid.Children.Add(gridSport.visitorName, 0, 1);

            inplay.Padding = new Thickness(0, 0, 5, 0);
            // The footer gets no column span here, so the minute text is confined to column 0,
            // about 36 percent of the row width.
            grid.Children.Add(inplay, 0, 2);

            grid.Children.Add(gridSport.resultGameHost, 2, 0);
            grid.Children.Add(gridSport.resultGameVisitor, 2, 1);

            var point = new Grid()
            {
                IsVisible = false,
                ColumnDefinitions = {
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                    }
            };
            grid.Children.Add(gridSport.imageClosed, 3, 0);
            Grid.SetRowSpan(gridSport.imageClosed, 3);
            grid.Children.Add(gridSport.finishLabel, 3, 0);
            Grid.SetRowSpan(gridSport.finishLabel, 3);

            // Here the odds grid's IsVisible is bound to IsOpen of the row item. The StatusOdd
            // trigger added at the end also sets IsVisible, so both act on the same property of
            // this grid.
            point.SetBinding(Grid.IsVisibleProperty,
                new Binding("IsOpen"));

            point.Children.Add(gridSport.coefficientOne, 0, 0);
            point.Children.Add(gridSport.coefficientTwo, 1, 0);
            point.Children.Add(gridSport.coefficientThree, 2, 0);

            // The odds grid is added after the lock image and end label, so it is drawn on top of
            // them in column 3.
            grid.Children.Add(point, 3, 0);
            Grid.SetRowSpan(point, 3);
            SetTriggersForCoefficints(point);
            return grid;
        }

        /// <summary>
        /// Handball row: the same structure as ice hockey, with game scores in column 2 and
        /// three-way odds in column 3. The odds grid is visible only through the StatusOdd trigger.
        /// </summary>
        public Grid SelectedSportGridGetHandball(GridSportLiveSelectedSport gridSport)
        {
            Grid grid = new Grid()
            {
                HeightRequest = 55,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = {
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition {Width = new GridLength(3.6, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(0.3, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(0.7, GridUnitType.Star) },
                        new ColumnDefinition {Width = new GridLength(5.4, GridUnitType.Star) },
                    }
            };

            CompressedLayout.SetIsHeadless(grid, true);

            Label inplay = new Label();
            inplay.Style = (Style)Application.Current.Resources["labelSmallFont"];
            inplay.TextColor = (Color)Application.Current.Resources["PrimaryLightTimestamp"];
            inplay.LineBreakMode = LineBreakMode.TailTruncation;
            inplay.HorizontalTextAlignment = TextAlignment.Start;
            inplay.VerticalTextAlignment = TextAlignment.End;

            inplay.SetBinding(Label.TextProperty,
                new Binding("ActualMinuteOfPlay"));

            grid.Children.Add(gridSport.hostName, 0, 0);
            grid.Children.Add(gridSport.visitorName, 0, 1);

            inplay.Padding = new Thickness(0, 0, 5, 0);
            // As in the ice hockey layout, the footer has no span and stays inside column 0.
            grid.Children.Add(inplay, 0, 2);

            grid.Children.Add(gridSport.resultGameHost, 2, 0);
            grid.Children.Add(gridSport.resultGameVisitor, 2, 1);

            var point = new Grid()
            {
                IsVisible = false,
                ColumnDefinitions = {
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(3.3, GridUnitType.Star)},
                    }
            };
            point.Children.Add(gridSport.coefficientOne, 0, 0);
            point.Children.Add(gridSport.coefficientTwo, 1, 0);
            point.Children.Add(gridSport.coefficientThree, 2, 0);

            grid.Children.Add(gridSport.imageClosed, 3, 0);
            Grid.SetRowSpan(gridSport.imageClosed, 3);
            grid.Children.Add(gridSport.finishLabel, 3, 0);
            Grid.SetRowSpan(gridSport.finishLabel, 3);


            // The odds grid is added after the lock image and end label and is shown only at
            // StatusOdd 0, when those two are hidden.
            grid.Children.Add(point, 3, 0);
            Grid.SetRowSpan(point, 3);
            SetTriggersForCoefficints(point);
            return grid;
        }

        /// <summary>
        /// Adds one DataTrigger to the given grid. While the binding context's StatusOdd equals 0,
        /// IsVisible is set to true. When StatusOdd moves away from 0, the trigger's setter is
        /// undone and the grid returns to the IsVisible value it has without the trigger. The same
        /// grid is returned, so the call can be chained.
        /// </summary>
        public static Grid SetTriggersForCoefficints(Grid coeff)
        {
            var openOddsTrigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("StatusOdd"),
                Value = 0
            };

            var showGrid = new Setter { Property = Grid.IsVisibleProperty, Value = true };
            openOddsTrigger.Setters.Add(showGrid);
            coeff.Triggers.Add(openOddsTrigger);

            return coeff;
        }
        /// <summary>
        /// Handles a tap on any odds button. It finds the tapped pair and tip from the button's
        /// CommandParameter, builds a TipMin describing the pick, toggles the selection in the
        /// local database and on the pair's tip, passes the pick to the ticket view model, and
        /// broadcasts the ticket's pick count.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            var tipMin = new TipMin();
            var livePair = new LivePair();

            var btn = sender as Button;

            // The text - marks an odds slot without a price. Taps on such a button, and on a
            // button with null text, change nothing.
            if (btn.Text != "-" && btn.Text != null)
            {
                // The bound CommandParameter must read as parId,tipId. For example, 812,3 gives
                // parId 812 and tipId 3. Parts after the second are ignored, a missing second part
                // makes arguments[1] throw IndexOutOfRangeException, and a non-numeric part makes
                // Convert.ToInt32 throw FormatException.
                var arguments = btn.CommandParameter.ToString().Split(',');
                int parId = Convert.ToInt32(arguments[0]);
                int tipId = Convert.ToInt32(arguments[1]);

                // Scans every group and every pair. If several pairs share the ParId the last one
                // found wins, and with no match livePair stays the new LivePair created above.
                foreach (var grouping in vm.LivePairsSelectedSportGrouped)
                {
                    foreach (var lp in grouping)
                    {
                        if (lp.ParId == parId)
                        {
                            livePair = lp;
                        }
                    }
                }
               
                // A new pick is allowed only while the ticket's BrPar is at most 49. A tip that is
                // already selected passes anyway, so it can still be removed. With BrPar 50, an
                // unselected tip does nothing and a selected one goes on to be toggled off.
                // Because || short-circuits, the tip lookup runs only when BrPar is above 49.
                if (TicketSelectedDataViewModel.TiketJsStatic.BrPar <= 49 || livePair.Tipovi.FirstOrDefault(x => x.TID == tipId).IsSelected)
                {
                    // K is parsed with the invariant culture, so a decimal point is expected
                    // whatever the device locale: 1.85 becomes 1.85M.
                    tipMin.Kvota = Convert.ToDecimal(livePair.Tipovi.FirstOrDefault(x => x.TID == tipId).K, CultureInfo.InvariantCulture);
                    tipMin.TezOrder = 1;
                    tipMin.TipPecati = App.Broker.GetTipNaziv(tipId, App.Language);
                    // isLive is the string 1 here, while the database record below uses the
                    // boolean IsLive true.
                    tipMin.isLive = "1";
                    tipMin.ParId = parId;
                    tipMin.ParNaziv = livePair.ParNaziv;
                    // Granica 0 and the three-way bet name from TranslationsStatic are fixed for
                    // every pick made from this list, whatever the sport layout.
                    tipMin.Granica = 0.00M;
                    tipMin.IgraNaziv = TranslationsStatic.OBThreeWay;
                    tipMin.TipId = tipId;
                    tipMin.BegginingTime = livePair.PocetokDate;
                    tipMin.LeagueName = livePair.LigaNaziv;
                    tipMin.Sifra = livePair.Sifra;

                    // The local record carries the same ParId and TipId as tipMin, with Border 0
                    // matching Granica 0.
                    var localItem = new SelectedTipLocale { ParId = parId, TipId = tipId, Border = 0M, IsLive = true };
                    // Only when SelectAndDeselct returns true is the tip's IsSelected flipped and
                    // copied into tipMin. Otherwise tipMin keeps its default isTipSelected.
                    if (await App.database.SelectAndDeselct(localItem))
                    {
                        // Flips the flag on the LivePair's own tip entry, the item the row's
                        // bindings read from.
                        livePair.Tipovi.FirstOrDefault(x => x.TID == tipId).IsSelected = !livePair.Tipovi.FirstOrDefault(x => x.TID == tipId).IsSelected;
                        tipMin.isTipSelected = livePair.Tipovi.FirstOrDefault(x => x.TID == tipId).IsSelected;
                    }

                    // Runs after the database step whatever its result, passing the assembled
                    // tipMin to the ticket view model.
                    TicketSelectedDataViewModel.AddOrRemoveFromTicketList(tipMin);
                    // Sends the ticket's BrPar as a string under the ShellCounter message. It runs
                    // after the ticket call returns, so the count is read only after that call.
                    MessagingCenter.Send(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");
                }
            }
        }

        /// <summary>
        /// Builds a hidden label with the translated end-of-game text in white. A DataTrigger makes
        /// it visible only while the row item's StatusOdd is 2.
        /// </summary>
        Label CreateFinishLabelTrigger()
        {
            var endGameLabel = new Label()
            {
                Text = TranslationsStatic.EndGameTrans,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
            };

            var finishColorTrigger2 = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("StatusOdd"),
                Value = 2
            };

            // When StatusOdd leaves 2 the trigger's setter is undone, and the label returns to
            // hidden.
            finishColorTrigger2.Setters.Add(new Setter { Property = Label.IsVisibleProperty, Value = true });
            endGameLabel.Triggers.Add(finishColorTrigger2);

            return endGameLabel;
        }

        /// <summary>
        /// Maps a sport to its row builder. Several sports share a layout: Volleyball, for example,
        /// goes to SelectedSportGridGetTableTennis and WaterPolo to SelectedSportGridGetFootball.
        /// Any sport without a case throws, so a new EnumSport member needs a case here before its
        /// list can show rows.
        /// </summary>
        private Grid AddSportGridBasedOnSportId(EnumSport sport, GridSportLiveSelectedSport gridSport)
        {
            switch (sport)
            {
                case EnumSport.Football:
                case EnumSport.Futsal:
                case EnumSport.IceHockey:
                case EnumSport.WaterPolo:
                case EnumSport.RugbyUnion:
                case EnumSport.BeachSoccer:
                case EnumSport.EFootball:
                case EnumSport.RugbyLeague:
                    return SelectedSportGridGetFootball(gridSport);
                case EnumSport.Volleyball:
                case EnumSport.Snooker:
                case EnumSport.TableTennis:
                case EnumSport.Badminton:
                    return SelectedSportGridGetTableTennis(gridSport);
                case EnumSport.Basketball:
                    return SelectedSportGridGetBasketball(gridSport);
                case EnumSport.Baseball:
                    return SelectedSportGridBaseball(gridSport);
                case EnumSport.Tennis:
                    return SelectedSportGridGetTennis(gridSport);
                case EnumSport.AmericanFootball:
                    return SelectedSportGridGetAmericanFootball(gridSport);
                case EnumSport.Handball:
                    return SelectedSportGridGetHandball(gridSport);
                default:
                    // The exception carries the static SportId, which may differ from the value
                    // passed in as sport when another instance was built later.
                    throw new ArgumentOutOfRangeException(nameof(EnumSport),
                        $"Unknown sportId: {SportId}");
            }
        }

        /// <summary>
        /// Creates one complete row: a tappable outer StackLayout holding one sport grid. A fresh
        /// GridSportLiveSelectedSport bundles the controls that several layouts share, and each
        /// layout places only the ones it uses. All values arrive through bindings, so the row
        /// keeps working when the ListView recycles the cell for another item.
        /// </summary>
        public StackLayout SLayoutMain()
        {
            StackLayout stackLayout = CreateStackLayout();

            // The three odds buttons bind Tipovi entries 0, 1 and 2 for their colors. Their
            // command parameters come from ParTipID1, ParTipID2 and ParTipID10, and Button_Clicked
            // splits those into parId and tipId.
            GridSportLiveSelectedSport gridSport = new GridSportLiveSelectedSport()
            {
                hostName = CreateLabel("Host", "TeamName"),
                visitorName = CreateLabel("Visitor", "TeamName"),
                coefficientOne = CreateCoefficientButton("CoefficientOne", 0, "ParTipID1", "CoefficcientOneTextColor"),
                coefficientTwo = CreateCoefficientButton("CoefficientTwo", 1, "ParTipID2", "CoefficcientTwoTextColor"),
                coefficientThree = CreateCoefficientButton("CoefficientThree", 2, "ParTipID10", "CoefficcientThreeTextColor"),
                resultGameHost = CreateResultLabel("ResultGameHost"),
                resultGameVisitor = CreateResultLabel("ResultGameVisitor"),
                imageClosed = CreateClosedImageTrigger(),
                finishLabel = CreateFinishLabelTrigger(),
            };
            // The layout is picked from this instance's sport id when each cell is created, so a
            // later change to the static SportId does not change the layout of this list's cells.
            stackLayout.Children.Add(AddSportGridBasedOnSportId(sportIdForRows, gridSport));
            // The grid is the only child added to the padded outer layout, so the layout's tap
            // area covers the whole row.
            return stackLayout;
        }

        /// <summary>
        /// Builds the outer row container with the PrimaryLight background and 15 units of padding
        /// on the left, top and right and 10 at the bottom. A tap recognizer on it opens the match
        /// details page.
        /// </summary>
        private StackLayout CreateStackLayout()
        {
            var stackLayout = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["PrimaryLight"],
                Padding = new Thickness(15, 15, 15, 10),
            };

            CompressedLayout.SetIsHeadless(stackLayout, true);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            // CommandParameter is bound to the row item's ParId, so after a cell is recycled a tap
            // carries the id of the item the cell now shows.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ParId");
            // The lambda forwards to the async void handler, which does its own awaiting and
            // guarding of the row.
            tapGestureRecognizer.Tapped += (s, e) => { OnDetailsStackLayoutClicked(s, e); };
            stackLayout.GestureRecognizers.Add(tapGestureRecognizer);

            return stackLayout;
        }

        /// <summary>
        /// Makes a label whose style comes from the given resource key, with start alignment and
        /// tail truncation, and whose text is bound to the given path on the row item.
        /// </summary>
        private Label CreateLabel(string bindingPath, string style)
        {
            var label = new Label
            {
                Style = (Style)Application.Current.Resources[style],
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start
            };

            label.SetBinding(Label.TextProperty, bindingPath);
            return label;
        }

        /// <summary>
        /// Makes an odds button in the btnOdd style. index picks the Tipovi entry for its colors:
        /// for example, index 1 binds BackgroundColor to Tipovi[1].ButtonColor and BorderColor to
        /// Tipovi[1].BorderButtonColor. The bindings set after construction replace the initial
        /// BorderColor and TextColor values whenever they resolve.
        /// </summary>
        private Button CreateCoefficientButton(string textBindingPath, int index, string commandParamBinding, string textColorBindingPath)
        {
            var button = new Button
            {
                Style = (Style)Application.Current.Resources["btnOdd"],
                BorderColor = (Color)Application.Current.Resources["OddButton"],
                TextColor = (Color)Application.Current.Resources["OddButtonText"],
            };

            button.SetBinding(Button.TextProperty, textBindingPath);
            button.SetBinding(Button.BackgroundColorProperty, $"Tipovi[{index}].ButtonColor");
            button.SetBinding(Button.BorderColorProperty, $"Tipovi[{index}].BorderButtonColor");
            button.SetBinding(Button.TextColorProperty, textColorBindingPath);
            button.SetBinding(Button.CommandParameterProperty, commandParamBinding);
            // Every button made here routes clicks to Button_Clicked, which works out the pair and
            // tip from the bound CommandParameter, not from the button's position.
            button.Clicked += (sender, args) => { Button_Clicked(sender, args); };

            return button;
        }

        /// <summary>
        /// Makes a centered score label in the medium font with the condensed font family and
        /// Primary color, bound to the given score path.
        /// </summary>
        private Label CreateResultLabel(string bindingPath)
        {
            var label = new Label
            {
                Style = (Style)Application.Current.Resources["labelMediumFont"],
                FontFamily = Application.Current.Resources["CondensedRegularFont"].ToString(),
                TextColor = (Color)Application.Current.Resources["Primary"],
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start
            };

            label.SetBinding(Label.TextProperty, bindingPath);
            return label;
        }

        /// <summary>
        /// Builds the lock indicator as an FFImageLoading CachedImage, whose source is the image
        /// name stored in the Img_locked_bet resource. It starts hidden, and a DataTrigger shows it
        /// only while StatusOdd is 1.
        /// </summary>
        private CachedImage CreateClosedImageTrigger()
        {
            // The image is cached for 30 days and decoded at the view's size, which suits a small
            // icon repeated in many rows. RetryCount 0 means a failed load is not attempted again.
            var cachedImage = new CachedImage
            {
                IsVisible = false,
                CacheDuration = TimeSpan.FromDays(30),
                DownsampleToViewSize = true,
                RetryCount = 0,
                RetryDelay = 250,
                Source = (string)Application.Current.Resources["Img_locked_bet"]
            };

            var closeColorTrigger1 = new DataTrigger(typeof(CachedImage))
            {
                Binding = new Binding("StatusOdd"),
                Value = 1
            };

            // When StatusOdd leaves 1 the setter is undone, and the image returns to hidden, so
            // the odds grid or end label can take its place.
            closeColorTrigger1.Setters.Add(new Setter { Property = CachedImage.IsVisibleProperty, Value = true });
            cachedImage.Triggers.Add(closeColorTrigger1);

            return cachedImage;
        }
    }
}
