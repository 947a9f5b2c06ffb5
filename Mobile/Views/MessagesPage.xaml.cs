/*
 * Code-behind for a compiled-XAML page whose constructor only loads the layout declared in its
 * markup.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesPage : ContentPage
    {
        public MessagesPage()
        {
            // Builds the controls declared in the XAML; without it the page renders empty.
            InitializeComponent();
        }
    }
}
