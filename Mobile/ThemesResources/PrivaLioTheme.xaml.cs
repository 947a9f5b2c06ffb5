/*
 * Code-behind that builds a resource dictionary from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ThemesResources {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivaLioTheme : ResourceDictionary {
        public PrivaLioTheme() {
            // The XAML-declared resources are added here, so callers must construct before lookup.
            InitializeComponent();
        }
    }

}
