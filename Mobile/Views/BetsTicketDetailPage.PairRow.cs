/*
 * Builds the view for each row of a ticket's pair list in code: a ViewCell whose text, row
 * heights, visibility and colors all come from bindings to the row's binding context.
 * LoadDataTemplate stacks a header band above a pick grid. AddPick fills each of three pick rows,
 * appending the pick number to every binding path so one helper serves all three picks. Status
 * frames take their color from DataTriggers built by BackgroundTrigger and their corner radius
 * from StatusCornerRadius. The status frames and some odds labels are then registered in a
 * NameScope attached to the cell, so they can be looked up by name.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Mobile.Views
{
    public partial class BetsTicketDetailPage : ContentPage
    {
        private sealed partial class TicketPairRowTemplate
        {
            /// <summary>
            /// Returns the cell as object. Bindings are only declared here; each path resolves
            /// against whatever binding context the cell is given.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell cell = new ViewCell();
                // Attaching a fresh NameScope to the cell keeps registered names local to it, so
                // every cell can reuse the same names without clashing.
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                StackLayout rootLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0),
                    BackgroundColor = (Color)Application.Current.Resources["WhiteBG"]
                };

                // The outer grid has three rows: row 0 holds the header, with its height bound so
                // the header can collapse; the pick grid goes in row 1; row 2 is added but nothing
                // is placed in it here.
                Grid ticketGrid = new Grid { RowSpacing = 0 };
                RowDefinition headerRow = new RowDefinition();
                headerRow.SetBinding(RowDefinition.HeightProperty, "TiketHeaderHeight");
                ticketGrid.RowDefinitions.Add(headerRow);
                ticketGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                ticketGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Label systemHeaderLabel = new Label
                {
                    FontSize = 14,
                    FontFamily = (string)Application.Current.Resources["CondensedBoldFont"],
                    TextColor = (Color)Application.Current.Resources["Primary"]
                };
                systemHeaderLabel.SetBinding(Label.TextProperty, "SystemHeader");
                // The label's own visibility is bound separately, so the coloured header band can
                // still show when SystemHeaderShown hides the text.
                systemHeaderLabel.SetBinding(VisualElement.IsVisibleProperty, "SystemHeaderShown");

                StackLayout headerLayout = new StackLayout
                {
                    BackgroundColor = (Color)Application.Current.Resources["LeagueTitle"],
                    Padding = new Thickness(15, 10, 15, 10),
                    Children = { systemHeaderLabel }
                };
                Grid.SetRow(headerLayout, 0);
                ticketGrid.Children.Add(headerLayout);

                // Columns are Auto for the tip, star for the game name, and a fixed 55 units for
                // the status dot and odds. The two fixed rows (24 and 14) hold the code line and
                // the live line.
                Grid pickGrid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 5,
                    Padding = new Thickness(10, 10, 10, 0),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(24) },
                        new RowDefinition { Height = new GridLength(14) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(55, GridUnitType.Absolute) }
                    }
                };
                // The three bound rows become rows 2, 3 and 4, the rows AddPick fills. For
                // example, pick 2 lands in row 3, whose height follows TiketRowHeight2, so a
                // height of 0 collapses that pick.
                pickGrid.RowDefinitions.Add(BoundRow("TiketRowHeight1"));
                pickGrid.RowDefinitions.Add(BoundRow("TiketRowHeight2"));
                pickGrid.RowDefinitions.Add(BoundRow("TiketRowHeight3"));
                Grid.SetRow(pickGrid, 1);

                Label codeLabel = new Label
                {
                    Padding = new Thickness(3, 0, 0, 0),
                    FontSize = 14,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = (string)Application.Current.Resources["BoldFont"],
                    TextColor = (Color)Application.Current.Resources["Primary"],
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                codeLabel.SetBinding(Label.TextProperty, "sifraNaziv");

                // EndAndExpand pushes the result to the far end of codeLayout, away from the code
                // label.
                Label resultLabel = new Label
                {
                    Padding = new Thickness(0),
                    VerticalTextAlignment = TextAlignment.Center,
                    Opacity = 0.7,
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FontAttributes = FontAttributes.Italic,
                    FontFamily = (string)Application.Current.Resources["BoldFont"],
                    TextColor = Color.Yellow,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                resultLabel.SetBinding(Label.TextProperty, "Rezultat");

                StackLayout codeLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(0),
                    Children = { codeLabel, resultLabel }
                };
                // Spanning all three columns lets the code and result use the full width instead
                // of being squeezed into the Auto tip column.
                Grid.SetRow(codeLayout, 0);
                Grid.SetColumnSpan(codeLayout, 3);
                pickGrid.Children.Add(codeLayout);

                Label liveLabel = new Label
                {
                    Text = "LIVE",
                    FontSize = 10,
                    FontAttributes = FontAttributes.Italic,
                    FontFamily = (string)Application.Current.Resources["BoldFont"],
                    TextColor = new Color(0.8f, 0, 0, 1)
                };

                Label parInfoLabel = new Label
                {
                    FontSize = 10,
                    TextColor = new Color(1, 1, 1, 1)
                };
                parInfoLabel.SetBinding(Label.TextProperty, "ParInfo");

                // The negative top padding of -2 pulls the LIVE line up toward the code line above
                // it.
                StackLayout liveLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(5, -2, 0, 0),
                    Children = { liveLabel, parInfoLabel }
                };
                // Hiding the whole layout on isLive hides the fixed LIVE text together with
                // ParInfo.
                liveLayout.SetBinding(VisualElement.IsVisibleProperty, "isLive");
                Grid.SetRow(liveLayout, 1);
                Grid.SetColumnSpan(liveLayout, 3);
                pickGrid.Children.Add(liveLayout);

                // Arguments are grid row, then binding suffix. Only pick 1 passes true, which
                // gives it an extra trigger that recolors its status dot from obraboteno1.
                AddPick(pickGrid, 2, 1, true, out Frame parStatus1, out Label kvota1);
                AddPick(pickGrid, 3, 2, false, out Frame parStatus2, out Label kvota2);
                AddPick(pickGrid, 4, 3, false, out Frame parStatus3, out Label kvota3);

                RegisterName(nameScope, "parStatus1", parStatus1);
                RegisterName(nameScope, "parStatus2", parStatus2);
                // kvota1 is created by AddPick but not registered by name.
                RegisterName(nameScope, "kvota2", kvota2);
                RegisterName(nameScope, "parStatus3", parStatus3);
                RegisterName(nameScope, "kvota3", kvota3);

                // pickGrid already had its row set to 1 above, so it sits below the header.
                ticketGrid.Children.Add(pickGrid);
                rootLayout.Children.Add(ticketGrid);

                cell.View = rootLayout;
                return cell;
            }

            /// <summary>
            /// Makes a row whose height is bound to the given path, so the model can set or
            /// collapse each pick row.
            /// </summary>
            private static RowDefinition BoundRow(string path)
            {
                RowDefinition row = new RowDefinition();
                row.SetBinding(RowDefinition.HeightProperty, path);
                return row;
            }

            /// <summary>
            /// Builds one pick line in the given row: tip in column 0, game name in column 1, and
            /// status dot plus odds in column 2. Every binding path ends in pickNumber, so with
            /// pickNumber 3 the paths are TipPecati3, IgriWebNaziv3, obraboteno3, dobien3 and
            /// Kvota3. The frame and odds label are handed back through out parameters so the
            /// caller can register them.
            /// </summary>
            private static void AddPick(Grid pickGrid, int row, int pickNumber, bool showPendingColor, out Frame statusFrame, out Label oddsLabel)
            {
                Label tipLabel = new Label
                {
                    Padding = new Thickness(4, 0, 0, 0),
                    FontSize = 12,
                    FontAttributes = FontAttributes.Italic,
                    TextColor = (Color)Application.Current.Resources["Primary"],
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                tipLabel.SetBinding(Label.TextProperty, "TipPecati" + pickNumber);
                Grid.SetRow(tipLabel, row);
                Grid.SetColumn(tipLabel, 0);
                pickGrid.Children.Add(tipLabel);

                Label gameLabel = new Label
                {
                    FontSize = 12,
                    FontFamily = (string)Application.Current.Resources["Regular"],
                    TextColor = (Color)Application.Current.Resources["Primary"],
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                gameLabel.SetBinding(Label.TextProperty, "IgriWebNaziv" + pickNumber);
                Grid.SetRow(gameLabel, row);
                Grid.SetColumn(gameLabel, 1);
                pickGrid.Children.Add(gameLabel);

                statusFrame = new Frame
                {
                    BackgroundColor = new Color(0.086274512112140656, 0.50980395078659058, 0.015686275437474251, 1),
                    WidthRequest = 15,
                    HeightRequest = 15,
                    Padding = new Thickness(0),
                    HasShadow = false,
                    CornerRadius = StatusCornerRadius()
                };
                // Column 0 here refers to statusGrid, the frame's eventual parent, not pickGrid.
                Grid.SetColumn(statusFrame, 0);
                // The dot is only visible while obraboteno for this pick is true. Its color
                // otherwise comes from the start value or the dobien triggers.
                statusFrame.SetBinding(VisualElement.IsVisibleProperty, "obraboteno" + pickNumber);
                // The two dobien triggers give the dot a red or green background depending on the
                // bound value matching "false" or "true". When neither matches, the color set in
                // the initializer stays.
                statusFrame.Triggers.Add(BackgroundTrigger("dobien" + pickNumber, "false", Color.FromHex("#CC0000")));
                statusFrame.Triggers.Add(BackgroundTrigger("dobien" + pickNumber, "true", Color.FromHex("#168204")));
                if (showPendingColor)
                {
                    statusFrame.Triggers.Add(BackgroundTrigger("obraboteno" + pickNumber, "false", Color.FromHex("#BCE0FD")));
                }

                // The odds label sits in column 1 of statusGrid, to the right of the dot. Both
                // columns are Auto, so the pair only takes the width it needs.
                oddsLabel = new Label
                {
                    FontSize = 12,
                    FontFamily = (string)Application.Current.Resources["BoldFont"],
                    TextColor = (Color)Application.Current.Resources["Primary"],
                    XAlign = TextAlignment.End,
                    HorizontalTextAlignment = TextAlignment.End
                };
                oddsLabel.SetBinding(Label.TextProperty, "Kvota" + pickNumber);
                Grid.SetColumn(oddsLabel, 1);

                Grid statusGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    Children = { statusFrame, oddsLabel }
                };

                // Wrapping statusGrid in an End-aligned StackLayout right-aligns the dot and odds
                // inside the fixed 55-wide column.
                StackLayout statusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    Children = { statusGrid }
                };
                Grid.SetRow(statusLayout, row);
                Grid.SetColumn(statusLayout, 2);
                pickGrid.Children.Add(statusLayout);
            }

            /// <summary>
            /// Gives the frame a corner radius of 8 on iOS and 15 on Android. With a 15x15 frame,
            /// 15 fully rounds it on Android. On other platforms no Default is set, so the
            /// conversion yields float's default of 0 and the corners stay square.
            /// </summary>
            private static float StatusCornerRadius()
            {
                return (float)new OnPlatform<float>
                {
                    Platforms =
                    {
                        new On { Platform = new List<string> { Device.iOS }, Value = 8f },
                        new On { Platform = new List<string> { Device.Android }, Value = 15f }
                    }
                };
            }

            /// <summary>
            /// Creates a Frame-targeted DataTrigger that sets the background to color while the
            /// value at path matches value. The helper is used for both the dobien and obraboteno
            /// checks.
            /// </summary>
            private static DataTrigger BackgroundTrigger(string path, string value, Color color)
            {
                DataTrigger trigger = new DataTrigger(typeof(Frame)) { Binding = new Binding(path), Value = value };
                trigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = color });
                return trigger;
            }

            /// <summary>
            /// Registers the element under name in the cell's scope. StyleId is filled with the
            /// same name only when it is still null, so an existing StyleId is kept.
            /// </summary>
            private static void RegisterName(INameScope nameScope, string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }
        }
    }
}
