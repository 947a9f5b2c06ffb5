/*
 * Xamarin.Forms content view whose layout comes from its paired XAML, compiled at build time.
 */
namespace Mobile.ContentViews
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VouchersContentView : ContentView
    {
        public VouchersContentView()
        {
            // Builds the XAML-declared elements, so named children are null until this call.
            InitializeComponent();
        }
    }
}
