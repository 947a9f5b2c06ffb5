/*
 * Builds the visual row for one item in a list of two-way pairings: two team names, a time line,
 * and two odds buttons laid out in a fixed-height grid. The row's bindings have no explicit
 * source, so they resolve against whatever item the list assigns as the cell's BindingContext.
 * Taps on the row and clicks on either button are routed to handlers on the owning page held in
 * root. Colours, fonts and styles come from LookupStaticResource, which searches parentValues
 * before the application resources, so both fields must be set before LoadDataTemplate runs.
 */
namespace Mobile.Views {
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    
    
    public partial class AllPairsForSelectedSport : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class TwowayRowTemplate {
            
            /// <summary>
            /// Searched in order by LookupStaticResource, where the first VisualElement holding the
            /// key wins and entries that are not VisualElements are skipped.
            /// </summary>
            internal object[] parentValues;
            
            /// <summary>
            /// Page whose handlers are attached to every built row; if this is null, subscribing to
            /// the handlers throws NullReferenceException.
            /// </summary>
            internal AllPairsForSelectedSport root;
            
            /// <summary>
            /// Each call builds a completely new cell tree, so rows never share controls and
            /// recycling only changes their BindingContext.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ViewCell();
                var nameScope = new NameScope();
                // Giving every cell its own name scope lets each row register "twoway" without
                // clashing with the same name in other rows.
                NameScope.SetNameScope(cell, nameScope);

                var outerLayout = new StackLayout();
                var twoway = new Grid();
                ((INameScope)nameScope).RegisterName("twoway", twoway);
                // Mirrors the registered name into StyleId only when nothing has set one already.
                if (twoway.StyleId == null) {
                    twoway.StyleId = "twoway";
                }

                outerLayout.BackgroundColor = (Color)LookupStaticResource("PrimaryLight");
                outerLayout.Padding = new Thickness(15, 10, 15, 10);
                twoway.RowSpacing = 0;

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += root.TapGestureRecognizer_Tapped;
                // The row item's PID becomes the recognizer's CommandParameter, so the shared tap
                // handler can tell which row was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "PID");
                twoway.GestureRecognizers.Add(tapGesture);

                twoway.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
                // Star widths are proportional: 0.64 : 0.18 : 0.18 gives the teams column 64% of
                // the row width and each odds column 18%.
                twoway.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.64, GridUnitType.Star) });
                twoway.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });
                twoway.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.18, GridUnitType.Star) });

                var teamsLayout = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(teamsLayout, 0);
                Grid.SetColumn(teamsLayout, 0);

                var teamsGrid = new Grid { RowSpacing = 0 };
                // Star heights are normalised by their sum, 0.35 + 0.35 + 0.37 = 1.07, so the
                // first row gets about 0.35 / 1.07 ≈ 33% of the height and the time row about 35%.
                teamsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.35, GridUnitType.Star) });
                teamsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.35, GridUnitType.Star) });
                teamsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.37, GridUnitType.Star) });

                var hostLabel = new Label {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Style = (Style)LookupStaticResource("labelMediumFont"),
                    FontFamily = (string)LookupStaticResource("CondensedRegularFont"),
                    TextColor = (Color)LookupStaticResource("Primary")
                };
                Grid.SetRow(hostLabel, 0);
                hostLabel.SetBinding(Label.TextProperty, "Host");
                teamsGrid.Children.Add(hostLabel);

                var visitorLabel = new Label {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Style = (Style)LookupStaticResource("labelMediumFont"),
                    FontFamily = (string)LookupStaticResource("CondensedRegularFont"),
                    TextColor = (Color)LookupStaticResource("Primary")
                };
                Grid.SetRow(visitorLabel, 1);
                visitorLabel.SetBinding(Label.TextProperty, "Visitor");
                teamsGrid.Children.Add(visitorLabel);

                var timeLabel = new Label {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.End,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Style = (Style)LookupStaticResource("labelSmallFont"),
                    TextColor = (Color)LookupStaticResource("PrimaryLightTimestamp")
                };
                Grid.SetRow(timeLabel, 2);
                timeLabel.SetBinding(Label.TextProperty, "DisplayDI");
                teamsGrid.Children.Add(timeLabel);

                teamsLayout.Children.Add(teamsGrid);
                twoway.Children.Add(teamsLayout);

                var homeOddButton = new Button();
                Grid.SetRow(homeOddButton, 0);
                Grid.SetColumn(homeOddButton, 1);
                homeOddButton.Clicked += root.Button_Clicked;
                // The button text comes from K0, while colours and the CommandParameter come from
                // the first coefficient, so the two sources are updated independently.
                homeOddButton.SetBinding(Button.TextProperty, "K0");
                homeOddButton.Style = (Style)LookupStaticResource("btnOdd");
                homeOddButton.SetBinding(VisualElement.BackgroundColorProperty, "ListCoefficients[0].ButtonColor");
                homeOddButton.SetBinding(Button.BorderColorProperty, "ListCoefficients[0].BorderButtonColor");
                homeOddButton.SetBinding(Button.TextColorProperty, "ListCoefficients[0].ButtonTextColor");
                // Both odds buttons share one Clicked handler, and the coefficient passed as
                // CommandParameter is what distinguishes them.
                homeOddButton.SetBinding(Button.CommandParameterProperty, "ListCoefficients[0]");
                twoway.Children.Add(homeOddButton);

                var awayOddButton = new Button();
                Grid.SetRow(awayOddButton, 0);
                Grid.SetColumn(awayOddButton, 2);
                awayOddButton.Clicked += root.Button_Clicked;
                // Text comes from K2 while the styling and parameter use index 1, so reordering
                // coefficients does not move the displayed text.
                awayOddButton.SetBinding(Button.TextProperty, "K2");
                awayOddButton.Style = (Style)LookupStaticResource("btnOdd");
                awayOddButton.SetBinding(VisualElement.BackgroundColorProperty, "ListCoefficients[1].ButtonColor");
                awayOddButton.SetBinding(Button.BorderColorProperty, "ListCoefficients[1].BorderButtonColor");
                awayOddButton.SetBinding(Button.TextColorProperty, "ListCoefficients[1].ButtonTextColor");
                awayOddButton.SetBinding(Button.CommandParameterProperty, "ListCoefficients[1]");
                twoway.Children.Add(awayOddButton);

                outerLayout.Children.Add(twoway);
                cell.View = outerLayout;
                return cell;
            }

            /// <summary>
            /// Resolves the key against each parent's own Resources, then against
            /// Application.Current. A parent's value therefore overrides an application-wide value
            /// with the same key.
            /// </summary>
            private object LookupStaticResource(string key) {
                foreach (object parent in parentValues) {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value)) {
                        return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue)) {
                    return appValue;
                }
                // A missing key fails while the row is being built, so a misspelt resource name
                // surfaces as soon as the first row is created.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
