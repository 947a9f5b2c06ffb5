/*
 * A ViewCell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OneWayTemplate : ViewCell
	{
		public OneWayTemplate ()
		{
			// Builds the cell's views from that markup.
			InitializeComponent ();
		}
	}
}
