/*
 * Code-behind for a Xamarin.Forms page; the constructor only builds the page from its XAML layout.
 */
using Mobile.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CasinoPage : ContentPage
    {        
        public CasinoPage()
        {
            // Creates the controls declared in XAML, so named elements are only usable after this
            // call.
            InitializeComponent();
        }
    }
}
