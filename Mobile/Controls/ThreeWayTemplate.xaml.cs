/*
 * A Xamarin.Forms cell whose views come from compiled XAML.
 */
namespace Mobile.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ThreeWayTemplate : ViewCell
{
    public ThreeWayTemplate()
    {
        // Builds the XAML-declared content.
        InitializeComponent();
    }
}
