/*
 * Code-behind for a XAML resource dictionary compiled at build time. The constructor loads its
 * resources through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ThemesResources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TalneVioTheme : ResourceDictionary
    {
        public TalneVioTheme()
        {
            InitializeComponent();
        }
    }
}
