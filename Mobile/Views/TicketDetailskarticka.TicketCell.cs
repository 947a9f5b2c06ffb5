/*
 * Builds one ticket list cell in code and shows all its content through bindings to the cell's
 * binding context. The cell has a header with a system label, a match line with sport icon, match
 * info and result, a LIVE marker, and three tip rows, each with a game name, tip text, a round
 * status dot and odds. CreateTicketCell assembles the outer layout and calls AddTipRow for indexes
 * 1 to 3. Both methods use CreateTrigger for color data triggers and FindResource for fonts and
 * colors. Several row heights are bound, so the data can size or collapse parts of the cell.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
	public partial class TicketDetailskarticka : ContentPage
	{
		/// <summary>
		/// FindResource checks the page's Resources before the application's, so resources that
		/// InitializeComponent loads from XAML take priority for cells built afterwards.
		/// </summary>
		public TicketDetailskarticka()
		{
			InitializeComponent();
		}

		internal ViewCell CreateTicketCell()
		{
			var cell = new ViewCell();
			// Each cell gets its own name scope, so the names AddTipRow registers (parStatus1,
			// kvota2 and so on) repeat across cells without sharing one scope.
			INameScope nameScope = new NameScope();
			NameScope.SetNameScope(cell, nameScope);

			var cellLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0)
			};

			var ticketGrid = new Grid { RowSpacing = 0 };
			var headerRow = new RowDefinition();
			// The header height comes from tiketHeaderHeight on the bound item rather than being
			// fixed, so the data decides how tall the header is.
			headerRow.SetBinding(RowDefinition.HeightProperty, "tiketHeaderHeight");
			ticketGrid.RowDefinitions.Add(headerRow);
			ticketGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			ticketGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var header = new StackLayout
			{
				BackgroundColor = (Color)FindResource("LeagueTitle"),
				Padding = new Thickness(15, 10, 15, 10)
			};
			Grid.SetRow(header, 0);
			var systemHeader = new Label
			{
				FontSize = 14,
				FontFamily = (string)FindResource("CondensedBoldFont"),
				TextColor = (Color)FindResource("Primary")
			};
			systemHeader.SetBinding(Label.TextProperty, "systemHeader");
			systemHeader.SetBinding(VisualElement.IsVisibleProperty, "systemHeaderShown");
			header.Children.Add(systemHeader);
			ticketGrid.Children.Add(header);

			var detailsGrid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 5,
				Padding = new Thickness(10, 10, 10, 0)
			};
			Grid.SetRow(detailsGrid, 1);
			// Details rows: row 0 is the match line (24 high), row 1 the LIVE line (14 high), and
			// rows 2 to 4 are the tip rows with heights bound to tiketRowHeight1 to
			// tiketRowHeight3.
			detailsGrid.RowDefinitions.Add(new RowDefinition { Height = 24 });
			detailsGrid.RowDefinitions.Add(new RowDefinition { Height = 14 });
			for (int i = 1; i <= 3; i++)
			{
				var tipRow = new RowDefinition();
				tipRow.SetBinding(RowDefinition.HeightProperty, "tiketRowHeight" + i);
				detailsGrid.RowDefinitions.Add(tipRow);
			}
			// Columns hold the game name (auto), the tip text (star, taking the remaining width)
			// and the odds (fixed 55).
			detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 55 });

			var matchGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0)
			};
			Grid.SetRow(matchGrid, 0);
			Grid.SetColumnSpan(matchGrid, 3);
			// The 17-wide first column matches the sport icon's HeightRequest of 17. The match
			// info then takes the star width and the result sizes to its text.
			matchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 17 });
			matchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.7, GridUnitType.Star) });
			matchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var sportIcon = new Image
			{
				HeightRequest = 17,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(0)
			};
			Grid.SetColumn(sportIcon, 0);
			sportIcon.SetBinding(Image.SourceProperty, "SportIcon");
			matchGrid.Children.Add(sportIcon);

			var matchInfo = new Label
			{
				Padding = new Thickness(0),
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				FontFamily = (string)FindResource("BoldFont"),
				TextColor = (Color)FindResource("Primary"),
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			Grid.SetColumn(matchInfo, 1);
			matchInfo.SetBinding(Label.TextProperty, "parInfo");
			matchGrid.Children.Add(matchInfo);

			var result = new Label
			{
				Padding = new Thickness(0),
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				FontFamily = (string)FindResource("BoldFont"),
				TextColor = Color.Yellow
			};
			Grid.SetColumn(result, 2);
			result.SetBinding(Label.TextProperty, "rezultat");
			// The text starts yellow. These triggers set it to #CC0000 when IsFinished matches
			// "true" and to yellow when it matches "false".
			result.Triggers.Add(CreateTrigger(typeof(Label), "IsFinished", "false", Label.TextColorProperty, Color.Yellow));
			result.Triggers.Add(CreateTrigger(typeof(Label), "IsFinished", "true", Label.TextColorProperty, Color.FromHex("#CC0000")));
			matchGrid.Children.Add(result);
			detailsGrid.Children.Add(matchGrid);

			var liveLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(5, -2, 0, 0)
			};
			Grid.SetRow(liveLayout, 1);
			Grid.SetColumnSpan(liveLayout, 3);
			liveLayout.SetBinding(VisualElement.IsVisibleProperty, "isLive");
			var liveLabel = new Label
			{
				Text = "LIVE",
				FontSize = 10,
				FontAttributes = FontAttributes.Italic,
				FontFamily = (string)FindResource("BoldFont"),
				TextColor = Color.FromHex("#CC0000")
			};
			liveLayout.Children.Add(liveLabel);
			detailsGrid.Children.Add(liveLayout);

			// Tip index i is used both as the binding suffix (kvota1, tipPecati1, ...) and,
			// through AddTipRow, as grid row i + 1.
			for (int i = 1; i <= 3; i++)
			{
				AddTipRow(detailsGrid, nameScope, i);
			}

			ticketGrid.Children.Add(detailsGrid);
			cellLayout.Children.Add(ticketGrid);
			cell.View = cellLayout;
			return cell;
		}

		void AddTipRow(Grid grid, INameScope nameScope, int index)
		{
			// Rows 0 and 1 are taken by the match and LIVE lines, so tips start at row 2. For
			// example, index 3 lands in row 4, the last row sized by tiketRowHeight3.
			int row = index + 1;

			var tip = new Label
			{
				Padding = new Thickness(4, 0, 0, 0),
				FontSize = 12,
				FontAttributes = FontAttributes.Italic,
				TextColor = (Color)FindResource("Primary"),
				LineBreakMode = LineBreakMode.TailTruncation
			};
			Grid.SetRow(tip, row);
			Grid.SetColumn(tip, 1);
			tip.SetBinding(Label.TextProperty, "tipPecati" + index);
			grid.Children.Add(tip);

			// The game name goes in column 0 even though it is added after the tip; placement
			// follows SetColumn, not the order in which children are added.
			var game = new Label
			{
				FontSize = 12,
				FontFamily = (string)FindResource("Regular"),
				TextColor = (Color)FindResource("Primary"),
				LineBreakMode = LineBreakMode.TailTruncation
			};
			Grid.SetRow(game, row);
			Grid.SetColumn(game, 0);
			game.SetBinding(Label.TextProperty, "igriWebNaziv" + index);
			grid.Children.Add(game);

			var oddsLayout = new StackLayout { HorizontalOptions = LayoutOptions.End };
			Grid.SetRow(oddsLayout, row);
			Grid.SetColumn(oddsLayout, 2);

			var oddsGrid = new Grid();
			oddsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			oddsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			// A 15 by 15 frame with CornerRadius 15 and no padding renders as a round status dot.
			var status = new Frame
			{
				BackgroundColor = Color.FromHex("#168204"),
				WidthRequest = 15,
				HeightRequest = 15,
				Padding = new Thickness(0),
				CornerRadius = 15f,
				HasShadow = false,
				StyleId = "parStatus" + index
			};
			// The name registered in the cell's scope is the same string as StyleId, parStatus
			// plus the index.
			nameScope.RegisterName(status.StyleId, status);
			Grid.SetColumn(status, 0);
			// The dot is shown only when obraboteno for this index is true. Its color follows
			// dobiten: #CC0000 on "false", #168204 on "true".
			status.SetBinding(VisualElement.IsVisibleProperty, "obraboteno" + index);
			status.Triggers.Add(CreateTrigger(typeof(Frame), "dobiten" + index, "false", VisualElement.BackgroundColorProperty, Color.FromHex("#CC0000")));
			status.Triggers.Add(CreateTrigger(typeof(Frame), "dobiten" + index, "true", VisualElement.BackgroundColorProperty, Color.FromHex("#168204")));
			if (index == 1)
			{
				// Only the first tip's dot gets this extra trigger, which sets #BCE0FD when
				// obraboteno1 matches "false".
				status.Triggers.Add(CreateTrigger(typeof(Frame), "obraboteno" + index, "false", VisualElement.BackgroundColorProperty, Color.FromHex("#BCE0FD")));
			}
			oddsGrid.Children.Add(status);

			var odds = new Label
			{
				FontSize = 12,
				FontFamily = (string)FindResource("BoldFont"),
				TextColor = (Color)FindResource("Primary"),
				HorizontalTextAlignment = TextAlignment.End
			};
			// Odds labels are named and registered only for indexes 2 and 3; the first odds label
			// stays unnamed.
			if (index > 1)
			{
				odds.StyleId = "kvota" + index;
				nameScope.RegisterName(odds.StyleId, odds);
			}
			Grid.SetColumn(odds, 1);
			odds.SetBinding(Label.TextProperty, "kvota" + index);
			oddsGrid.Children.Add(odds);

			oddsLayout.Children.Add(oddsGrid);
			grid.Children.Add(oddsLayout);
		}

		/// <summary>
		/// Builds a DataTrigger that binds path against the element's binding context. While the
		/// bound value matches value, it sets property to color; once the match ends, the setter's
		/// change is undone.
		/// </summary>
		static DataTrigger CreateTrigger(Type targetType, string path, string value, BindableProperty property, Color color)
		{
			var trigger = new DataTrigger(targetType)
			{
				Binding = new Binding(path),
				Value = value
			};
			trigger.Setters.Add(new Setter { Property = property, Value = color });
			return trigger;
		}

		object FindResource(string key)
		{
			// Lookup order is page Resources first, then Application.Current.Resources. That
			// indexer throws KeyNotFoundException if the key is in neither, so every key used by
			// this class must exist in one of the two dictionaries.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
