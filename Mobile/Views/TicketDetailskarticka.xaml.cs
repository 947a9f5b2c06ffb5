/*
 * Builds the ticket details page in code: a title, a hidden no-network banner, loading and empty
 * states, a pull-to-refresh list of ticket rows, and a footer of stake and win amounts.
 */
using Mobile.ViewModels;

using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Web;
using Mobile.Controls;
using Mobile.Helpers;

namespace Mobile.Views
{
	public partial class TicketDetailskarticka : ContentPage
	{
		/// <summary>
		/// Keeps a reference to the banner so other code can show it. It starts hidden.
		/// </summary>
		private StackLayout noNetwork;

		private static T GetResource<T>(string key)
		{
			return (T)Application.Current.Resources[key];
		}

		private void InitializeComponent()
		{
			var titleLabel = new Label();
			var titleStack = new StackLayout();
			var noNetworkLabel = new Label();
			var noNetworkStack = new StackLayout();
			var emptyView = new Mobile.Controls.EmptyView();
			var activityIndicator = new ActivityIndicator();
			var loadingLabel = new Label();
			var loadingStack = new StackLayout();
			var itemTemplate = new DataTemplate();
			var listView = new ListView();
			var stakeLabel = new Label();
			var minWinLabel = new Label();
			var maxWinLabel = new Label();
			var payoutLabel = new Label();
			var labelsStack = new StackLayout();
			var stakeValue = new Label();
			var minWinValue = new Label();
			var maxWinValue = new Label();
			var payoutValue = new Label();
			var valuesStack = new StackLayout();
			var footerGrid = new Grid();
			var footerStack = new StackLayout();
			var mainStack = new StackLayout();
			var absoluteLayout = new AbsoluteLayout();

			noNetwork = noNetworkStack;

			BackgroundColor = GetResource<Color>("WhiteBG");
			Shell.SetTabBarIsVisible(this, true);
			NavigationPage.SetHasNavigationBar(this, true);

			titleStack.HorizontalOptions = LayoutOptions.CenterAndExpand;
			titleStack.Margin = new Thickness(0, 15, 0, 0);
			titleStack.Padding = new Thickness(-70, 0, 0, 0);
			titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
			titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
			titleLabel.Style = GetResource<Style>("NavigationTitleLabel");
			titleLabel.WidthRequest = 250.0;
			titleStack.Children.Add(titleLabel);
			Shell.SetTitleView(this, titleStack);

			mainStack.Padding = new Thickness(0);
			AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);
			mainStack.VerticalOptions = LayoutOptions.FillAndExpand;
			mainStack.Margin = new Thickness(0);
			mainStack.Spacing = 0.0;

			noNetworkStack.IsVisible = false;
			noNetworkLabel.Text = "No Internet Access!";
			noNetworkLabel.TextColor = Color.White;
			noNetworkLabel.BackgroundColor = Color.Red;
			noNetworkLabel.HorizontalTextAlignment = TextAlignment.Center;
			noNetworkStack.Children.Add(noNetworkLabel);
			mainStack.Children.Add(noNetworkStack);

			emptyView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmptySource"));
			mainStack.Children.Add(emptyView);

			loadingStack.HorizontalOptions = LayoutOptions.FillAndExpand;
			loadingStack.VerticalOptions = LayoutOptions.FillAndExpand;
			loadingStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("VisibleLoad"));
			loadingStack.Padding = new Thickness(0);
			loadingStack.Margin = new Thickness(0);
			loadingStack.Spacing = 0.0;
			activityIndicator.Margin = new Thickness(0, 20, 0, 0);
			AbsoluteLayout.SetLayoutFlags(activityIndicator, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
			activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("VisibleLoad"));
			AbsoluteLayout.SetLayoutBounds(activityIndicator, new Rectangle(0.5, 0.1, -1, -1));
			activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("VisibleLoad"));
			activityIndicator.Color = GetResource<Color>("Primary");
			loadingStack.Children.Add(activityIndicator);
			loadingLabel.HorizontalOptions = LayoutOptions.Center;
			loadingLabel.TextColor = GetResource<Color>("Primary");
			loadingLabel.SetBinding(Label.TextProperty, new Binding("LoadingMessage"));
			loadingStack.Children.Add(loadingLabel);
			mainStack.Children.Add(loadingStack);

			listView.SetBinding(ListView.ItemsSourceProperty, new Binding("DataKarticka.tiketParovi", BindingMode.TwoWay));
			listView.Margin = new Thickness(0);
			listView.BackgroundColor = GetResource<Color>("WhiteBG");
			listView.HasUnevenRows = true;
			listView.SetBinding(ListView.RefreshCommandProperty, new Binding("RefreshCommand"));
			listView.IsPullToRefreshEnabled = true;
			listView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
			listView.SeparatorColor = GetResource<Color>("VoidBlue");
			var itemTemplateLoader = new ItemTemplateLoader
			{
				parentValues = new object[] { itemTemplate, listView, mainStack, absoluteLayout, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
			listView.ItemTemplate = itemTemplate;
			mainStack.Children.Add(listView);

			footerStack.BackgroundColor = GetResource<Color>("LeagueTitle");
			footerStack.Margin = new Thickness(0);
			footerStack.Spacing = 0.0;
			footerStack.Padding = new Thickness(0);

			footerGrid.RowSpacing = 0.0;
			footerGrid.Padding = new Thickness(0);
			footerGrid.Margin = new Thickness(0);
			footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
			footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

			labelsStack.Padding = new Thickness(10, 5, 10, 5);
			Grid.SetRow(labelsStack, 1);
			Grid.SetColumn(labelsStack, 0);
			labelsStack.Spacing = 0.0;
			labelsStack.Margin = new Thickness(0);

			stakeLabel.TextColor = GetResource<Color>("Primary");
			stakeLabel.FontFamily = GetResource<string>("Regular");
			stakeLabel.FontSize = 14;
			stakeLabel.HorizontalOptions = LayoutOptions.Start;
			stakeLabel.SetBinding(Label.TextProperty, new Binding(".", source: TranslationsStatic.StakeTrans));
			labelsStack.Children.Add(stakeLabel);

			minWinLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMoreThenOneCombination"));
			minWinLabel.TextColor = GetResource<Color>("Primary");
			minWinLabel.FontFamily = GetResource<string>("Regular");
			minWinLabel.FontSize = 14;
			minWinLabel.HorizontalOptions = LayoutOptions.Start;
			minWinLabel.SetBinding(Label.TextProperty, new Binding(".", source: TranslationsStatic.MinDobivka));
			labelsStack.Children.Add(minWinLabel);

			maxWinLabel.TextColor = GetResource<Color>("Primary");
			maxWinLabel.FontFamily = GetResource<string>("Regular");
			maxWinLabel.FontSize = 14;
			maxWinLabel.HorizontalOptions = LayoutOptions.Start;
			maxWinLabel.SetBinding(Label.TextProperty, new Binding(".", source: TranslationsStatic.MaxDobivka));
			labelsStack.Children.Add(maxWinLabel);

			payoutLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPayOutTextEnabled"));
			payoutLabel.TextColor = GetResource<Color>("Primary");
			payoutLabel.FontFamily = GetResource<string>("Regular");
			payoutLabel.FontSize = 14;
			payoutLabel.HorizontalOptions = LayoutOptions.Start;
			payoutLabel.SetBinding(Label.TextProperty, new Binding(".", source: TranslationsStatic.Isplata));
			labelsStack.Children.Add(payoutLabel);
			footerGrid.Children.Add(labelsStack);

			valuesStack.Padding = new Thickness(10, 5, 10, 5);
			Grid.SetRow(valuesStack, 1);
			Grid.SetColumn(valuesStack, 1);
			valuesStack.Spacing = 0.0;
			valuesStack.Margin = new Thickness(0);

			stakeValue.TextColor = GetResource<Color>("Primary");
			stakeValue.FontFamily = GetResource<string>("BoldFont");
			stakeValue.FontSize = 14;
			stakeValue.HorizontalOptions = LayoutOptions.End;
			stakeValue.SetBinding(Label.TextProperty, new Binding("DataKarticka.uplata"));
			valuesStack.Children.Add(stakeValue);

			minWinValue.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMoreThenOneCombination"));
			Grid.SetColumn(minWinValue, 1);
			Grid.SetRow(minWinValue, 3);
			minWinValue.TextColor = GetResource<Color>("Primary");
			minWinValue.FontFamily = GetResource<string>("BoldFont");
			minWinValue.FontSize = 14;
			minWinValue.HorizontalOptions = LayoutOptions.End;
			minWinValue.SetBinding(Label.TextProperty, new Binding("DataKarticka.dobivkaMin"));
			valuesStack.Children.Add(minWinValue);

			maxWinValue.TextColor = GetResource<Color>("Primary");
			maxWinValue.FontFamily = GetResource<string>("BoldFont");
			maxWinValue.FontSize = 14;
			maxWinValue.HorizontalOptions = LayoutOptions.End;
			maxWinValue.SetBinding(Label.TextProperty, new Binding("DataKarticka.dobivkaMax"));
			valuesStack.Children.Add(maxWinValue);

			payoutValue.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPayOutTextEnabled"));
			payoutValue.TextColor = GetResource<Color>("Primary");
			payoutValue.FontFamily = GetResource<string>("BoldFont");
			payoutValue.FontSize = 14;
			payoutValue.HorizontalOptions = LayoutOptions.End;
			payoutValue.SetBinding(Label.TextProperty, new Binding("Isplata"));
			valuesStack.Children.Add(payoutValue);
			footerGrid.Children.Add(valuesStack);

			footerStack.Children.Add(footerGrid);
			mainStack.Children.Add(footerStack);
			absoluteLayout.Children.Add(mainStack);
			Content = absoluteLayout;
		}

		/// <summary>
		/// Loads the ticket card template (CreateTicketCell) for each row.
		/// </summary>
		private sealed class ItemTemplateLoader
		{
			internal object[] parentValues;
			internal TicketDetailskarticka root;

			internal object LoadDataTemplate()
			{
				// Each list row is built by the page's CreateTicketCell.
				return root.CreateTicketCell();
			}
		}
	}
}
