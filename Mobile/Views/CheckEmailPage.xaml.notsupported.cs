/*
 * Defines a Xamarin.Forms page whose XAML is compiled at build time and loaded on construction.
 */
namespace Mobile.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CheckEmailPage : global::Xamarin.Forms.ContentPage {
        public CheckEmailPage() {
            // Builds the controls declared in the page's XAML before anything uses them.
            InitializeComponent();
        }
    }
}
