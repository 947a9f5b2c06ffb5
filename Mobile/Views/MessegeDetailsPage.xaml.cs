/*
 * Shows one message: the constructor builds the page's XAML layout, then hands the given message
 * to the view model's load command.
 */
using Mobile.Models;
using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessegeDetailsPage : ContentPage
    {
        public MessegeDetailsPage(MessageDtoMobile receivedMessagesDTO)
        {
            InitializeComponent();

            vm.ExecuteLoadItemsCommand(receivedMessagesDTO); //=== refresh page
        }
    }
}
