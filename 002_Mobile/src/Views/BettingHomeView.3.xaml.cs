using Mobile.ViewModels;
using Rg.Plugins.Popup.Services;
using System.Collections.Concurrent;
using Xamarin.Forms;

namespace Mobile.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BettingHomeView : ContentView
    {
    }
}
