/*
 * Code-behind for a XAML content view whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Controls
{
    public partial class EmptyView : ContentView
    {
        public EmptyView()
        {
            InitializeComponent();
        }
    }
}
