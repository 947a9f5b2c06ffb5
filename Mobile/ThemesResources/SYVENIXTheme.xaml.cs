/*
 * Code-behind that builds a resource dictionary from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ThemesResources {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SYVENIXTheme : ResourceDictionary {
        public SYVENIXTheme() {
            // Without this call, none of the XAML-declared entries would exist.
            InitializeComponent();
        }
    }

}
