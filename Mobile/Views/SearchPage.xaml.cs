using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    /// <summary>
    /// Match search: the search bar filters the view model's list as the user types.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        public SearchPage()
        {
            InitializeComponent();
            // Set here rather than in XAML because SearchPageViewModel is internal.
            BindingContext = new SearchPageViewModel();
        }
    }
}
