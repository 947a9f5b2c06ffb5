/*
 * Builds the header row for a grouped list: a 30-unit-high cell with a colored title strip holding
 * a favorite-star button and a label showing the group's Key. The template object looks up each
 * static resource as it builds, first in the elements held in parentValues and then in the
 * application's resources. LoadDataTemplate creates every view anew on each call, so each header
 * gets its own cell.
 */
namespace Mobile.Views {
    using System.Collections.Generic;
    using Xamarin.Forms;


    public partial class AllPairsForSelectedSport : global::Xamarin.Forms.ContentPage {
        private sealed class GroupHeaderTemplate {
            /// <summary>
            /// Searched in array order, so the first element that defines a key wins; when null,
            /// lookup goes straight to the application resources.
            /// </summary>
            internal object[] parentValues;
            internal AllPairsForSelectedSport root;

            public GroupHeaderTemplate() {
            }

            /// <summary>
            /// Returns the first value found for the key and throws if neither the parent elements
            /// nor the application define it.
            /// </summary>
            private object GetResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                // Any missing key makes LoadDataTemplate throw before it returns a cell.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            internal object LoadDataTemplate() {
                var cell = new ViewCell { Height = 30 };

                var grid = new Grid {
                    BackgroundColor = (Color)GetResource("WhiteBG"),
                    Padding = new Thickness(0, 0, 0, 0)
                };
                // With only one star row, the row takes the grid's whole height whatever its
                // weight.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });

                var titleLayout = new StackLayout {
                    BackgroundColor = (Color)GetResource("LeagueTitle"),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(15, 0, 15, 0),
                    Margin = new Thickness(0)
                };
                Grid.SetRow(titleLayout, 0);

                var innerGrid = new Grid { RowSpacing = 0 };
                Grid.SetRow(innerGrid, 0);
                // A fixed 30-unit column for the star; as the only star column, the 0.9 column
                // takes all remaining width.
                innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });

                // The image resource must be a string, as the color resources must be Color
                // values, or the cast throws InvalidCastException.
                var favoriteButton = new Button {
                    Image = (string)GetResource("Img_favstar_inactive"),
                    BackgroundColor = Color.Transparent,
                    WidthRequest = 15,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(favoriteButton, 0);
                Grid.SetColumn(favoriteButton, 0);
                innerGrid.Children.Add(favoriteButton);

                var keyLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(keyLayout, 0);
                Grid.SetColumn(keyLayout, 1);

                var keyLabel = new Label {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = (Color)GetResource("Primary"),
                    Style = (Style)GetResource("labelMediumFont"),
                    FontFamily = (string)GetResource("Regular"),
                    VerticalOptions = LayoutOptions.Center
                };
                // Resolved against the cell's binding context, so that object needs a Key property
                // for the label to show text.
                keyLabel.SetBinding(Label.TextProperty, "Key");

                keyLayout.Children.Add(keyLabel);
                innerGrid.Children.Add(keyLayout);
                titleLayout.Children.Add(innerGrid);
                grid.Children.Add(titleLayout);
                // Nesting order is grid, title strip, inner grid, then the button and label.
                cell.View = grid;
                return cell;
            }
        }
    }
}
