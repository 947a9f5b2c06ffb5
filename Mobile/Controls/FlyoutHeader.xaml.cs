/*
 * A XAML page compiled ahead of time, whose constructor only loads its markup through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutHeader : ContentPage
    {
        public FlyoutHeader()
        {
            InitializeComponent();
        }
    }
}
