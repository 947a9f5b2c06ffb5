/*
 * Adds a parameterless constructor that only builds the page's compiled XAML layout.
 */
using Mobile.Extensions;
using Mobile.Helpers;
using Mobile.Services;
using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyBetTicketDetailPage : ContentPage
    {
        public MyBetTicketDetailPage()
        {
            // Creates the XAML-declared elements, so named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
