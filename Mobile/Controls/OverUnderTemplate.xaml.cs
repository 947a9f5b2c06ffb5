/*
 * Code-behind for a list cell whose views are built from its compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace Mobile.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverUnderTemplate : Xamarin.Forms.ViewCell
    {
        public OverUnderTemplate()
        {
            // Creates the markup's views; named elements are usable only after this call.
            InitializeComponent();
        }
    }
}
