/*
 * Content view that creates a view model from the given sport id and binds its compiled XAML to
 * it.
 */
using Mobile.Helpers;
using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllLeaguesForSelectedSport : ContentView
    {
        private AllLeaguesForSelectedSportViewModel viewModel;

        public AllLeaguesForSelectedSport(int sportId)
        {
            InitializeComponent();

            // The field keeps the same instance that is set as BindingContext.
            BindingContext = viewModel = new AllLeaguesForSelectedSportViewModel(sportId);
        }
    }
}
