/*
 * Defines a Xamarin.Forms page whose XAML layout is compiled ahead of time.
 */
using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveCasinoPage : ContentPage
    {
        public LiveCasinoPage()
        {
            // Builds the XAML-declared elements; must run before any of them are accessed.
            InitializeComponent();
        }
    }
}
