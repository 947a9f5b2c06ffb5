/*
 * Builds the list cell for one bet ticket row in code: a ViewCell holding a two-row grid, with a
 * bound header on top and a details grid of three bet lines below. LoadDataTemplate assembles the
 * tree. It calls CreateBoundRow for row heights taken from the item and CreateDetailLabel for the
 * nine detail labels. Styles, fonts and colors come from FindResource, which searches parentValues
 * in order, then the current application, and throws if the key is absent. Text, visibility and
 * several row heights are bindings, so they resolve against the cell's BindingContext item.
 */
namespace Mobile.Views
{
	using global::System.Collections.Generic;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;

	public partial class MyBetTicketDetailPage : ContentPage
	{
		private sealed partial class TicketRowTemplate
		{
			/// <summary>
			/// Elements and applications that FindResource searches in array order, so earlier
			/// entries win. When this is null, the search goes straight to Application.Current.
			/// </summary>
			internal object[] parentValues;

			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				var cellLayout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness(0),
					Margin = new Thickness(0),
					Spacing = 0
				};

				var ticketGrid = new Grid
				{
					RowSpacing = 0,
					Margin = new Thickness(0),
					Padding = new Thickness(0)
				};
				var headerRow = new RowDefinition();
				// The header row height is bound to the item rather than fixed, while the second
				// row sizes to the details grid below it.
				headerRow.SetBinding(RowDefinition.HeightProperty, "TiketHeaderHeight");
				ticketGrid.RowDefinitions.Add(headerRow);
				ticketGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var headerLayout = new StackLayout
				{
					Padding = new Thickness(0),
					Spacing = 0,
					Margin = new Thickness(0)
				};
				Grid.SetRow(headerLayout, 0);

				var headerBackground = new StackLayout();
				// FindResource runs while the cell is being built. A missing key throws
				// KeyNotFoundException, and a resource of another type fails the cast with
				// InvalidCastException.
				headerBackground.BackgroundColor = (Color)FindResource("LeagueTitle");
				headerBackground.Padding = new Thickness(15, 10, 15, 10);

				var systemHeaderLabel = new Label();
				systemHeaderLabel.SetBinding(Label.TextProperty, "SystemHeader");
				systemHeaderLabel.TextColor = (Color)FindResource("Primary");
				systemHeaderLabel.FontFamily = (string)FindResource("BoldFont");
				systemHeaderLabel.Style = (Style)FindResource("labelMediumFont");
				// Only the label's visibility is bound, so the padded background stays in the tree
				// even when the label is hidden. The header's space is governed by the bound
				// header row.
				systemHeaderLabel.SetBinding(VisualElement.IsVisibleProperty, "SystemHeaderShown");

				headerBackground.Children.Add(systemHeaderLabel);
				headerLayout.Children.Add(headerBackground);
				ticketGrid.Children.Add(headerLayout);

				var detailsGrid = new Grid
				{
					RowSpacing = 0,
					ColumnSpacing = 5,
					Padding = new Thickness(15, 10, 15, 10)
				};
				Grid.SetRow(detailsGrid, 1);

				// The fixed 30-unit first row holds the match line. Rows 1 to 3 take bound
				// heights, one per bet line, and the property suffix matches the row index.
				detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
				detailsGrid.RowDefinitions.Add(CreateBoundRow("TiketRowHeight1"));
				detailsGrid.RowDefinitions.Add(CreateBoundRow("TiketRowHeight2"));
				detailsGrid.RowDefinitions.Add(CreateBoundRow("TiketRowHeight3"));
				detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				// The first two columns size to their content. The only star column takes all the
				// remaining width, so the right-aligned odds sit at the far edge.
				detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });

				var matchLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness(0),
					Margin = new Thickness(0)
				};
				Grid.SetRow(matchLayout, 0);
				// Spanning all three columns gives the match name and info text the full width.
				// EndAndExpand on infoLabel then pushes it to the right.
				Grid.SetColumnSpan(matchLayout, 3);

				var matchNameLabel = new Label();
				Grid.SetRow(matchNameLabel, 0);
				matchNameLabel.SetBinding(Label.TextProperty, "NazivNaPar");
				matchNameLabel.LineBreakMode = LineBreakMode.TailTruncation;
				matchNameLabel.Style = (Style)FindResource("labelSemiMediFont");
				matchNameLabel.FontFamily = (string)FindResource("CondensedBoldFont");
				matchNameLabel.TextColor = (Color)FindResource("Primary");
				matchLayout.Children.Add(matchNameLabel);

				var infoLabel = new Label
				{
					Opacity = 0.3,
					VerticalTextAlignment = TextAlignment.Start,
					HorizontalTextAlignment = TextAlignment.End,
					FontSize = 12,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					FontAttributes = FontAttributes.Italic
				};
				Grid.SetRow(infoLabel, 0);
				infoLabel.SetBinding(Label.TextProperty, "DI");
				infoLabel.LineBreakMode = LineBreakMode.TailTruncation;
				infoLabel.Style = (Style)FindResource("labelSemiMediFont");
				infoLabel.FontFamily = (string)FindResource("CondensedBoldFont");
				infoLabel.TextColor = (Color)FindResource("Primary");
				matchLayout.Children.Add(infoLabel);

				detailsGrid.Children.Add(matchLayout);

				// Bet line n binds IgriWebNaziv n in column 0, TipPecati n in column 1 and Kvota n
				// in column 2, right-aligned. For example, row 2 binds IgriWebNaziv2, TipPecati2
				// and Kvota2.
				detailsGrid.Children.Add(CreateDetailLabel(1, 0, "IgriWebNaziv1", "labelSmallFont", "Regular", "PrimaryLightSection", false));
				detailsGrid.Children.Add(CreateDetailLabel(1, 1, "TipPecati1", "labelSmallFont", "BoldFont", "PrimaryLightSection", false));
				detailsGrid.Children.Add(CreateDetailLabel(1, 2, "Kvota1", "labelSemiMediFont", "BoldFont", "Primary", true));
				detailsGrid.Children.Add(CreateDetailLabel(2, 0, "IgriWebNaziv2", "labelSmallFont", "Regular", "PrimaryLightSection", false));
				detailsGrid.Children.Add(CreateDetailLabel(2, 1, "TipPecati2", "labelSmallFont", "BoldFont", "PrimaryLightSection", false));
				detailsGrid.Children.Add(CreateDetailLabel(2, 2, "Kvota2", "labelSemiMediFont", "BoldFont", "Primary", true));
				detailsGrid.Children.Add(CreateDetailLabel(3, 0, "IgriWebNaziv3", "labelSmallFont", "Regular", "PrimaryLightSection", false));
				detailsGrid.Children.Add(CreateDetailLabel(3, 1, "TipPecati3", "labelSmallFont", "BoldFont", "PrimaryLightSection", false));
				detailsGrid.Children.Add(CreateDetailLabel(3, 2, "Kvota3", "labelSemiMediFont", "BoldFont", "Primary", true));

				ticketGrid.Children.Add(detailsGrid);
				cellLayout.Children.Add(ticketGrid);
				cell.View = cellLayout;
				return cell;
			}

			private static RowDefinition CreateBoundRow(string heightPath)
			{
				var row = new RowDefinition();
				row.SetBinding(RowDefinition.HeightProperty, heightPath);
				return row;
			}

			/// <summary>
			/// Style is assigned before FontFamily and TextColor. The explicit values are local, so
			/// they take precedence over any setters in the style. The alignEnd flag only adds end
			/// alignment for the odds column.
			/// </summary>
			private Label CreateDetailLabel(int row, int column, string textPath, string styleKey, string fontKey, string colorKey, bool alignEnd)
			{
				var label = new Label();
				Grid.SetRow(label, row);
				Grid.SetColumn(label, column);
				label.Padding = new Thickness(0, 2, 0, 2);
				label.SetBinding(Label.TextProperty, textPath);
				label.Style = (Style)FindResource(styleKey);
				label.FontFamily = (string)FindResource(fontKey);
				label.TextColor = (Color)FindResource(colorKey);
				if (alignEnd)
				{
					label.HorizontalTextAlignment = TextAlignment.End;
				}
				return label;
			}

			/// <summary>
			/// For each parent, a VisualElement's own Resources are checked, then an Application's,
			/// and the first match is returned. For example, "Primary" found in none of the parents
			/// falls through to Application.Current.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources.TryGetValue(key, out var elementValue))
						{
							return elementValue;
						}
						if (parent is Application application && application.Resources.TryGetValue(key, out var applicationValue))
						{
							return applicationValue;
						}
					}
				}

				// This fallback covers a null parentValues as well as a search where no parent
				// holds the key.
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var currentValue))
				{
					return currentValue;
				}

				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}
