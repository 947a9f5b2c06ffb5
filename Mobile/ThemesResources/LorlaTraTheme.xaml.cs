/*
 * Code-behind that builds a resource dictionary from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ThemesResources {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LorlaTraTheme : ResourceDictionary {
        public LorlaTraTheme() {
            // The dictionary stays empty until this call adds the XAML-declared entries.
            InitializeComponent();
        }
    }

}
