using Mobile.ViewModels;
using Mobile.Views.PopupsAndSheets;
using MobileCommon.Common;
using Rg.Plugins.Popup.Services;
using SimpleToolkit.SimpleShellSample.Routing;
using System.Collections.Concurrent;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace Mobile.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BettingHomeView : ContentView
    {
    }
}
