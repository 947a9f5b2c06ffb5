/*
 * Code-behind for a tabbed Xamarin.Forms page whose tabs and layout are defined in its XAML, which
 * is compiled at build time.
 */
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.Versioning;
using System.Xml.Serialization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class TabbedMessegaesPage : TabbedPage
    {
        public TabbedMessegaesPage ()
        {
            // Builds the tabs and controls declared in the XAML; without this call the page shows
            // no children.
            InitializeComponent ();
        }
    }
}
