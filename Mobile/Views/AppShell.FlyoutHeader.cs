/*
 * Builds the shell's header view for a logged-in user: a two-row grid showing the user name, a
 * wallet balance and an optional free-bet balance. LoadDataTemplate wraps the construction in a
 * DataTemplate, so the layout is built each time the template creates content. The bindings name
 * no source, so they resolve against whatever binding context the generated grid inherits.
 * FindStaticResource supplies the colours and image sources, reading the shell's own resources
 * before the application's.
 */
using Mobile.ViewModels;
using Mobile.Views;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mobile.Views
{
    public partial class AppShell : Shell
    {
        public DataTemplate LoadDataTemplate()
        {
            // The lambda runs every time the template creates content, so each header gets fresh
            // controls, and the resource lookups happen then rather than when LoadDataTemplate is
            // called.
            return new DataTemplate(() =>
            {
                // Star columns split the width left after the 24-unit icon column in a 7:3 ratio.
                // For example, a 324-unit width leaves 300, giving 210 for the name and 90 for the
                // balances.
                Grid grid = new Grid
                {
                    StyleId = "label",
                    BackgroundColor = (Color)FindStaticResource("PrimaryLight"),
                    RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(35) },
                    new RowDefinition { Height = new GridLength(35) },
                },
                    ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(24)},
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star)},
                }
                };
                // A false IsLoggedUser hides the whole grid, including both balance rows.
                grid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoggedUser", BindingMode.OneWay));

                Label userNameLabel = new Label
                {
                    Padding = new Thickness(10),
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color)FindStaticResource("Primary")
                };
                userNameLabel.SetBinding(Label.TextProperty, new Binding("UserName"));
                // The span arguments (left 0, right 1, top 0, bottom 1) place the name in column
                // 0, row 0 only. Column 0 of row 1 stays empty.
                grid.Children.Add(userNameLabel, 0, 1, 0, 1);

                grid.Children.Add(new Image
                {
                    Source = (string)FindStaticResource("Img_wallet"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 22,
                    HeightRequest = 22
                }, 1, 0);

                Label ballanceLabel = new Label
                {
                    Padding = new Thickness(0, 0, 10, 0),
                    TextColor = (Color)FindStaticResource("Primary"),
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // The right padding of 10 matches the free-bet StackLayout below, so the two
                // balances line up on the right edge.
                ballanceLabel.SetBinding(Label.TextProperty, new Binding("Ballance"));
                grid.Children.Add(ballanceLabel, 2, 0);


                Image freeBetImage = new Image
                {
                    Source = (string)FindStaticResource("Img_freebet"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 24,
                    HeightRequest = 24
                };
                // The icon and freeBetLayout bind the same property, so the whole second row's
                // icon and amount appear or hide together.
                freeBetImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFreeBetEnabledShell"));
                grid.Children.Add(freeBetImage, 1, 1);

                Label freeBetLabel = new Label
                {
                    Padding = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    TextColor = (Color)FindStaticResource("Primary")
                };
                freeBetLabel.SetBinding(Label.TextProperty, new Binding("FreeBetBallance"));

                StackLayout freeBetLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(0, 0, 10, 0),
                    Children =
                    {
                        freeBetLabel
                    }
                };
                freeBetLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFreeBetEnabledShell"));
                grid.Children.Add(freeBetLayout, 2, 1);

                return grid;
            });
        }

        private object FindStaticResource(string key)
        {
            // Checking the shell's dictionary first lets a key defined there take precedence over
            // the application-wide one.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Returns null when neither dictionary has the key. The casts of this result to Color
            // throw in that case, and the image keys (file names) leave the image without a source.
            return null;
        }
    }
}
