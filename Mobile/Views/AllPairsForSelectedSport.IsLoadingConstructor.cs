/*
 * Builds the sport's pair-list page, which Shell navigation fills through the sportId query key,
 * and starts it marked as not loading.
 */
using Mobile.Helpers;
using Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(SportId), "sportId")]
    public partial class AllPairsForSelectedSport : ContentPage
    {
        public AllPairsForSelectedSport()
        {
            InitializeComponent();

            // Cleared only after InitializeComponent has built the page's controls.
            vm.IsLoading = false;
        }
    }
}
