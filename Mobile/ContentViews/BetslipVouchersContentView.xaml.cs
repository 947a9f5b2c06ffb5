/*
 * Popup page that reloads the user's vouchers each time it appears; tapping a voucher either shows
 * an invalid-voucher alert, keeping the popup open, or applies it through the page's view model
 * and closes the popup.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.ViewModels;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BetslipVouchersContentView : PopupPage
	{
		public BetslipVouchersContentView(BetslipModulVeiwModel viewModelBetslip)
		{
			InitializeComponent();
			vm.vmBetslip = viewModelBetslip;
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			await vm.ExecuteGetAllUserVauchers();
		}

		private async void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var voucher = e.CurrentSelection.FirstOrDefault() as Voucher;
			if (voucher != null)
			{
				// If the binding context is not this view model type, popupVM is null and the
				// calls below do nothing.
				var popupVM = this.BindingContext as BetslipVouchersViewModel;

				if(voucher.IskoristenDnevenVaucer)
				{
					await Application.Current.MainPage.DisplayAlert(TranslationsStatic.Poraka, TranslationsStatic.Invalid_Voucher, "OK");
				}
				else
				{
					// Calculation runs before closing.
					popupVM?.ExecuteCalculateWithVoucher(voucher);
					popupVM?.ClosePopup();
				}
				
			}
		} 

	}
}
