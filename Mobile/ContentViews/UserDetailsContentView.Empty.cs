using Mobile.Services;
using Mobile.ViewModels;
using Mobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ContentViews
{
    public partial class UserDetailsContentView : ContentView
    { }
}
