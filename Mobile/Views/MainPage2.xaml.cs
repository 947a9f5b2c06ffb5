/*
 * A Xamarin.Forms master-detail page whose menu handler closes the flyout, while appearing and
 * back-button handling fall through to the base page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage2 : MasterDetailPage
    {

        public MainPage2()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public async Task NavigateFromMenu(int id)
        {
            // Setting IsPresented to false hides the master pane, so the menu closes once an item
            // is chosen.
            IsPresented = false;
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        
    }
}
