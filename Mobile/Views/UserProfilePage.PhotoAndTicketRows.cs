/*
 * Builds the user profile page's photo, upload and ticket-row behaviour. When the page appears, a
 * background task loads a cropped profile image from the app data folder and hands it to the UI
 * thread, or shows a fixed placeholder when the current user's IdUsuario is -3. CreateTicketCell
 * builds a list row in code whose triggers recolour and reformat it from the bound ticket's Type
 * and Winnings. Tapping a row opens a TicketDetailPage for that ticket, and resource lookups
 * prefer page resources over application ones.
 */
using Xamarin.Essentials;
using Mobile.ViewModels;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using FFImageLoading;
using Xamarin.Forms.Xaml;
using Mobile.Models;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentPage
    {     
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // App.SetPlayerInView is cleared on every appearance, before the image load starts.
            App.SetPlayerInView = null;

            // This catch only sees exceptions thrown while the task is being started. Failures
            // inside BuildPictureFromWS are caught and logged by that method's own handler.
            try
            {
                Task.Factory.StartNew(() => BuildPictureFromWS());
            }
            catch (Exception ex)
            {                
                Debug.ServerLog("132," + ex.Message);
            }
        }
        async void TicketDetail_Clicked_sl(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The handler assumes the sender is the row's StackLayout. The ticket id is the
                // text of that row's BindingContext, not the gesture's CommandParameter, so it
                // depends on how the bound item converts to a string.
                StackLayout button = (StackLayout)sender;
                String tiketId = button.BindingContext.ToString();

                // A detail page is pushed only while the main navigation stack holds fewer than
                // four pages. Deeper taps do nothing.
                if (App.Current.MainPage.Navigation.NavigationStack.Count < 4)
                {
                    INavigation n = App.Current.MainPage.Navigation;
                    // When a modal is open, the last entry of the modal stack is used as the push
                    // target, so the detail page lands above the modal and not behind it.
                    if (n.ModalStack.Count > 0)
                        n = n.ModalStack[n.ModalStack.Count - 1];
                    await n.PushAsync(new TicketDetailPage(tiketId));
                }
            }
            catch (Exception ex)
            {
                Debug.ServerLog($"134," + ex.Message);
            }
        }
        private async void BuildPictureFromWS()
        {
            try
            {
            if ((App.CurrentUser.IdUsuario != (-3)))
            {
                string localDir = "";
                // On Android the image is read from a "files" subfolder of AppDataDirectory. Every
                // other platform uses AppDataDirectory itself.
                localDir = (string)Xamarin.Forms.Device.RuntimePlatform switch
                {
                    "Android" => System.IO.Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "files"),
                    _ => Xamarin.Essentials.FileSystem.AppDataDirectory,
                };
                // The crop helper comes from the page's UserProfileViewModel, so BindingContext
                // must already be that type. Otherwise the cast throws and the error is only
                // logged.
                var byte_array = await ((UserProfileViewModel)BindingContext).DataHelper.GetCroppedBitmapAsync(localDir + "/croppedimage.png", new System.Drawing.Size(30, 30));
                // The Image source can only be set on the main thread. The stream factory wraps
                // the same byte array each time the image asks for data.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => imgPhoto.Source = ImageSource.FromStream(() => new MemoryStream(byte_array)));
            }
            else
            {
                // For the -3 user no file is read, and the bundled placeholder image is shown
                // instead.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => imgPhoto.Source = "ph5.png");
            }
            }
            catch (Exception ex)
            {
                Debug.ServerLog("132," + ex.Message);
            }
        }

        private void UploadPhoto_Tapped(object sender, System.EventArgs e)
        {
            // The -3 user cannot start the photo command. For every other user the view model's
            // TakePhotoCommand runs with no parameter.
            if (App.CurrentUser.IdUsuario == (-3))
                return;

            ((UserProfileViewModel)BindingContext).TakePhotoCommand.Execute(null);
        }

        /// <summary>
        /// The page's own dictionary is checked first with TryGetValue. If the key is not found
        /// there, the lookup falls back to the application dictionary's indexer, which does no
        /// existence check.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private ViewCell CreateTicketCell()
        {
            // The fixed row height of 90 leaves room for the 75-high status bar used by the "Nov"
            // type plus the padding of the details block.
            var cell = new ViewCell { Height = 90 };

            var ticketLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            // The tap handler reads the id from the row's BindingContext. The CommandParameter
            // binding to TiketId is set, but that handler does not read it.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += TicketDetail_Clicked_sl;
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "TiketId");
            ticketLayout.GestureRecognizers.Add(tapGesture);

            // This narrow bar is 17 wide and 10 high, with a default colour. The triggers below
            // replace that colour when Type is "Promasen", "Dobiten" or "Nov".
            var statusBar = new BoxView
            {
                BackgroundColor = Color.FromHex("#168204"),
                HeightRequest = 10,
                WidthRequest = 17
            };
            Grid.SetRow(statusBar, 0);
            Grid.SetColumn(statusBar, 0);
            statusBar.Triggers.Add(new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("Type"),
                Value = "Promasen",
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#720000") }
                }
            });
            statusBar.Triggers.Add(new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("Type"),
                Value = "Dobiten",
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#168204") }
                }
            });
            // Only the "Nov" type also changes size, stretching the bar to 75 high while keeping
            // it 17 wide.
            statusBar.Triggers.Add(new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("Type"),
                Value = "Nov",
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#0d2c4c") },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 75d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 17d }
                }
            });
            ticketLayout.Children.Add(statusBar);

            // PrimaryLight must be a Color resource on the page or application, or the cast fails
            // while the cell is being built.
            var detailsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = (Color)FindResource("PrimaryLight"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 5, 10, 10)
            };
            Grid.SetRow(detailsLayout, 0);
            Grid.SetColumn(detailsLayout, 1);

            var typeLabel = new Label();
            typeLabel.SetBinding(Label.TextProperty, "TranslateType");
            typeLabel.Style = (Style)FindResource("labelDefaultFont");
            typeLabel.FontFamily = (string)FindResource("CondensedBoldFont");
            typeLabel.TextColor = (Color)FindResource("Primary");
            detailsLayout.Children.Add(typeLabel);

            var displayLabel = new Label();
            displayLabel.SetBinding(Label.TextProperty, "DisplayDI");
            displayLabel.Style = (Style)FindResource("labelMediumFont");
            displayLabel.FontFamily = (string)FindResource("Regular");
            displayLabel.TextColor = (Color)FindResource("Primary");
            detailsLayout.Children.Add(displayLabel);

            var stakeContainer = new StackLayout { Padding = new Thickness(0, 0, 5, 0) };

            var stakeGrid = new Grid { ColumnSpacing = 0 };
            // The star weights 0.4 and 0.6 split the row 40/60, with the stake and more button on
            // the left and the winnings on the right.
            stakeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
            stakeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) });

            var stakeLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(stakeLayout, 0);
            Grid.SetColumn(stakeLayout, 0);

            var stakeLabel = new Label();
            stakeLabel.SetBinding(Label.TextProperty, "TranslateStake");
            stakeLabel.Style = (Style)FindResource("labelMediumFont");
            stakeLabel.FontFamily = (string)FindResource("BoldFont");
            stakeLabel.TextColor = (Color)FindResource("Primary");
            stakeLabel.HorizontalTextAlignment = TextAlignment.Start;
            stakeLayout.Children.Add(stakeLabel);

            var moreButton = new ImageButton
            {
                Source = "moreEXP",
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent
            };
            // The more button has its own Clicked handler and a TiketId command parameter,
            // separate from the row-wide tap gesture.
            moreButton.Clicked += TicketDetail_Clicked;
            moreButton.SetBinding(ImageButton.CommandParameterProperty, "TiketId");
            stakeLayout.Children.Add(moreButton);
            stakeGrid.Children.Add(stakeLayout);

            var winningsLabel = new Label();
            Grid.SetRow(winningsLabel, 0);
            Grid.SetColumn(winningsLabel, 1);
            winningsLabel.SetBinding(Label.TextProperty, "Winnings");
            winningsLabel.Style = (Style)FindResource("labelMediumFont");
            winningsLabel.FontFamily = (string)FindResource("BoldFont");
            winningsLabel.TextColor = (Color)FindResource("Primary");
            winningsLabel.HorizontalTextAlignment = TextAlignment.End;
            // When the bound Winnings matches "0", the label text is blanked so that no zero
            // amount is shown.
            winningsLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Winnings"),
                Value = "0",
                Setters =
                {
                    new Setter { Property = Label.TextProperty, Value = "" }
                }
            });
            // For tickets with Type "PENDING APPROVAL", the text is rebound with a prefix and two
            // decimals, so a numeric Winnings of 12.5 shows as "Possible winnings: 12.50".
            winningsLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Type"),
                Value = "PENDING APPROVAL",
                Setters =
                {
                    new Setter { Property = Label.TextProperty, Value = new Binding("Winnings", stringFormat: "Possible winnings: {0:0.00}") }
                }
            });
            stakeGrid.Children.Add(winningsLabel);

            stakeContainer.Children.Add(stakeGrid);
            detailsLayout.Children.Add(stakeContainer);
            ticketLayout.Children.Add(detailsLayout);

            // The whole horizontal row becomes the cell's view. Its bindings resolve against
            // whatever item the list assigns to the cell.
            cell.View = ticketLayout;
            return cell;
        }

    }
}
