/*
 * Code-behind for a XAML-compiled view whose constructor just loads its markup.
 */
using Mobile.Helpers;
using Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserDetailsContentView : ContentView
	{
		public UserDetailsContentView()
		{
			// Named XAML elements stay null until this call builds them.
			InitializeComponent();
		}
	}
}
