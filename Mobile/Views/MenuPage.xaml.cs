using Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    /// <summary>
    /// The side menu of MainPage2: the user, the menu items of MenuPageViewModel, log in and log out.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A picked item goes to the page that holds this menu.
        /// </summary>
        private async void ListViewMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            await ((MainPage2)Parent).NavigateFromMenu((int)((HomeMenuItem)e.SelectedItem).Id);
        }
    }
}
