/*
 * Extends the Xamarin.Forms ListView with a bindable IsScrollingEnable flag, which is true unless
 * set or bound otherwise.
 */
using Xamarin.Forms;
namespace Mobile.Controls
{
	public class SuperListView : ListView
	{
		public SuperListView() : base()
		{

			
		}
		public bool IsScrollingEnable
		{
			get { return (bool)GetValue(IsScrollingEnableProperty); }
			set { SetValue(IsScrollingEnableProperty, value);}
		}
		/// <summary>
		/// The registered name matches the property name so that XAML bindings resolve to it.
		/// </summary>
		public static readonly BindableProperty IsScrollingEnableProperty =
			BindableProperty.Create("IsScrollingEnable", typeof(bool), typeof(SuperListView), true);
	}
}
