/*
 * Builds, in code, the list cell that shows one live match as a host row above a visitor row, with
 * match status, odds, team names, red cards, per-period scores, halftime and final result.
 * LoadDataTemplate lays out a two-row, five-column grid, and small static helpers build each
 * piece. Every helper sets the Grid.Row and Grid.Column attached properties before the piece is
 * added, and binds by property-name path, so values resolve against whatever BindingContext the
 * list gives the cell. Colours and styles come from dynamic resource keys, so theme changes reach
 * cells that already exist.
 */
using Xamarin.Forms;

namespace Mobile.Views
{
    public partial class LiveScoreAllScoresForSelectedSport : ContentPage
    {
        private sealed partial class ScoreCellTemplate
        {
            /// <summary>
            /// Returns object with no parameters, which fits the Func&lt;object&gt; a Xamarin.Forms
            /// DataTemplate takes. Each call builds a separate view tree, so no controls are shared
            /// between cells.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The 59-unit height is split between the two rows; the padding keeps 15 units on
                // the left and 5 on the right.
                Grid cellGrid = new Grid
                {
                    RowSpacing = 0,
                    Margin = new Thickness(0),
                    ColumnSpacing = 0,
                    HeightRequest = 59,
                    Padding = new Thickness(15, 0, 5, 0)
                };
                // Star sizes are relative, so two equal 0.491 values give each row half of the
                // height; row 0 is the host and row 1 the visitor.
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.491, GridUnitType.Star) });
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.491, GridUnitType.Star) });
                // Columns are: 0 at 45 for status and odds, 1 taking the rest for team names, 2
                // and 3 sized to the period and halftime grids, and 4 at 35 for the result.
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cellGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });

                // Match status and odds
                StackLayout statusStack = CreateCellStack(0, 0, LayoutOptions.Start);
                // The 45-wide column is narrow, so long status text is cut at the end instead of
                // wrapping into the second row.
                Label statusLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // A colour set locally through a dynamic resource overrides any colour the style
                // sets, whatever order the two calls run in.
                statusLabel.SetDynamicResource(VisualElement.StyleProperty, "labelMediumFont");
                statusLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
                statusLabel.SetBinding(Label.TextProperty, "ActualStatisInfo");
                statusStack.Children.Add(statusLabel);
                cellGrid.Children.Add(statusStack);

                StackLayout coefficientStack = CreateCellStack(1, 0, LayoutOptions.Start);
                Label coefficientLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                coefficientLabel.SetDynamicResource(VisualElement.StyleProperty, "labelMediumFont");
                coefficientLabel.SetBinding(Label.TextProperty, "ActualCoefficcientOfWinOrSifra");
                coefficientStack.Children.Add(coefficientLabel);
                cellGrid.Children.Add(coefficientStack);

                // Teams with red cards
                Grid hostGrid = CreateTeamGrid(0, LayoutOptions.Start);
                // Each team grid puts the name in the star column and the red-card count in the
                // fixed 15-wide column on its right.
                hostGrid.Children.Add(CreateTeamLabel("Host", LayoutOptions.StartAndExpand));
                hostGrid.Children.Add(CreateRedCardLabel("HostRedCard"));
                cellGrid.Children.Add(hostGrid);

                Grid visitorGrid = CreateTeamGrid(1, LayoutOptions.StartAndExpand);
                visitorGrid.Children.Add(CreateTeamLabel("Visitor", LayoutOptions.Start));
                visitorGrid.Children.Add(CreateRedCardLabel("VisitorRedCard"));
                cellGrid.Children.Add(visitorGrid);

                // Period scores
                cellGrid.Children.Add(CreatePeriodGrid(0, new[]
                {
                    "HostFirstPeriod", "HostSecondPeriod", "HostThirdPeriod", "HostFourthPeriod", "HostFifthPeriod"
                }));
                cellGrid.Children.Add(CreatePeriodGrid(1, new[]
                {
                    "VisitorFirstPeriod", "VisitorSecondPeriod", "VisitorThirdPeriod", "VisitorFourthPeriod", "VisitorFifthPeriod"
                }));

                // Halftime scores
                StackLayout hostHalftimeStack = CreateCellStack(0, 3, LayoutOptions.CenterAndExpand);
                hostHalftimeStack.Children.Add(CreateHalftimeLabel("HostHalftime"));
                cellGrid.Children.Add(hostHalftimeStack);

                StackLayout visitorHalftimeStack = CreateCellStack(1, 3, LayoutOptions.CenterAndExpand);
                visitorHalftimeStack.Children.Add(CreateHalftimeLabel("VisitorHalftime"));
                cellGrid.Children.Add(visitorHalftimeStack);

                // Results
                StackLayout hostResultStack = CreateCellStack(0, 4, LayoutOptions.CenterAndExpand);
                Label labelHost = CreateResultLabel("HostResult");
                // StyleId tells apart the two result labels, which are otherwise built the same
                // way.
                labelHost.StyleId = "labelHost";
                hostResultStack.Children.Add(labelHost);
                cellGrid.Children.Add(hostResultStack);

                StackLayout visitorResultStack = CreateCellStack(1, 4, LayoutOptions.CenterAndExpand);
                Label labelVisitor = CreateResultLabel("VisitorResult");
                labelVisitor.StyleId = "labelVisitor";
                visitorResultStack.Children.Add(labelVisitor);
                cellGrid.Children.Add(visitorResultStack);

                return new ViewCell { View = cellGrid };
            }

            /// <summary>
            /// The stack only centres its content vertically; the caller chooses the horizontal
            /// placement. Row and column are attached properties, so they take effect once the
            /// stack joins the cell grid.
            /// </summary>
            private static StackLayout CreateCellStack(int row, int column, LayoutOptions horizontalOptions)
            {
                StackLayout stack = new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 0,
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = horizontalOptions
                };
                Grid.SetRow(stack, row);
                Grid.SetColumn(stack, column);
                return stack;
            }

            /// <summary>
            /// Every team grid goes in column 1; only the row and the horizontal option differ
            /// between host and visitor.
            /// </summary>
            private static Grid CreateTeamGrid(int row, LayoutOptions horizontalOptions)
            {
                Grid grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = horizontalOptions,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0, 2, 0, 2)
                };
                Grid.SetRow(grid, row);
                Grid.SetColumn(grid, 1);
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The 15-unit column matches the WidthRequest of the red-card label placed in it.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
                return grid;
            }

            /// <summary>
            /// Column 0 is the star column, so the name takes whatever width the red-card column
            /// leaves and is cut at the end if it is longer.
            /// </summary>
            private static Label CreateTeamLabel(string path, LayoutOptions horizontalOptions)
            {
                Label label = new Label
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = horizontalOptions,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetColumn(label, 0);
                label.SetDynamicResource(VisualElement.StyleProperty, "labelMediumFont");
                label.SetDynamicResource(Label.FontFamilyProperty, "CondensedRegularFont");
                label.SetDynamicResource(Label.TextColorProperty, "Primary");
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            /// <summary>
            /// Shows the bound red-card count centred in a 15-wide box at column 1 of a team grid.
            /// </summary>
            private static Label CreateRedCardLabel(string path)
            {
                Label label = new Label
                {
                    WidthRequest = 15,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(label, 1);
                label.SetDynamicResource(VisualElement.StyleProperty, "labelSmallFont");
                label.SetDynamicResource(Label.TextColorProperty, "PrimaryLightTimestamp");
                label.SetBinding(Label.TextProperty, path);

                // One DataTrigger per value: when the bound value is "1", "2", "3" or "4" the
                // background turns red. Any other value, such as "0", empty or "5", matches no
                // trigger and keeps the default background.
                foreach (string count in new[] { "1", "2", "3", "4" })
                {
                    // The trigger's binding uses the same path as the label text, so the red
                    // background follows the value shown.
                    DataTrigger trigger = new DataTrigger(typeof(Label))
                    {
                        Binding = new Binding(path),
                        Value = count
                    };
                    trigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Red });
                    label.Triggers.Add(trigger);
                }
                return label;
            }

            /// <summary>
            /// Builds one score label per path, left to right, in its own 20-wide column; the grid
            /// sits at the end of column 2 in the given row.
            /// </summary>
            private static Grid CreatePeriodGrid(int row, string[] paths)
            {
                Grid grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };
                Grid.SetRow(grid, row);
                Grid.SetColumn(grid, 2);
                for (int column = 0; column < paths.Length; column++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                }

                // Read once before the loop, because every label in the grid gets the same
                // platform choice.
                bool isIos = Device.RuntimePlatform == Device.iOS;
                for (int column = 0; column < paths.Length; column++)
                {
                    Label label = new Label
                    {
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontSize = isIos ? 15d : 0d,
                        Padding = isIos ? new Thickness(0, 5, 0, 5) : new Thickness(0)
                    };
                    Grid.SetColumn(label, column);
                    label.SetBinding(Label.TextProperty, paths[column]);
                    label.SetDynamicResource(Label.TextColorProperty, "Primary");
                    grid.Children.Add(label);
                }
                return grid;
            }

            private static Label CreateHalftimeLabel(string path)
            {
                Label label = new Label();
                label.SetBinding(Label.TextProperty, path);
                // HHT is expected to hold a bool; its value hides or shows the halftime score.
                label.SetBinding(VisualElement.IsVisibleProperty, "HHT");
                label.SetDynamicResource(VisualElement.StyleProperty, "labelMediumFont");
                return label;
            }

            /// <summary>
            /// Matches the status label's accent colour so the final score stands out from the
            /// period scores.
            /// </summary>
            private static Label CreateResultLabel(string path)
            {
                Label label = new Label();
                label.SetBinding(Label.TextProperty, path);
                label.SetDynamicResource(VisualElement.StyleProperty, "labelMediumFont");
                label.SetDynamicResource(Label.TextColorProperty, "Accent");
                return label;
            }
        }
    }
}
