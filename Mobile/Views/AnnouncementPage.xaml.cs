/*
 * Loads the page's compiled XAML layout, then binds it to a new announcement view model.
 */
using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementPage : ContentPage
    {
        public AnnouncementPage()
        {
            InitializeComponent();

            // Each page instance gets its own view model, which the XAML bindings read from.
            BindingContext = new AnnouncementViewModel();
        }
    }
}
