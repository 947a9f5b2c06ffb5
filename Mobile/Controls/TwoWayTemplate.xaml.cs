/*
 * A list cell whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwoWayTemplate : ViewCell
    {
        public TwoWayTemplate()
        {
            // Builds that XAML layout; without it the cell shows nothing.
            InitializeComponent();
        }
    }
}
