/*
 * Code-behind for the betslip page, which forwards nearly every control event to the XAML-declared
 * `viewModel`. That view model holds the ticket, stake, system and payment state. `OnAppearing`
 * loads the initial betslip and then listens for live-odds change messages that can hide the
 * upload control. `OnDisappearing` undoes that subscription, stops live-odds API calls and cancels
 * any unfinished system edit. Besides the view model, handlers read and write static state on
 * `App`, `TicketSelectedDataViewModel.TiketJsStatic` and `LiveOddsByPairsService`. System-option
 * handlers pass the view model a fresh `SystemField` holding only the name and selection flag.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BetslipModulPage : ContentPage
    {
        public BetslipModulPage()
        {
            InitializeComponent();
            // The named layouts exist only after `InitializeComponent`, so the item templates for
            // the system option lists must be set after it.
            BindableLayout.SetItemTemplate(systemRadioOptions, new DataTemplate(LoadRadioButtonTemplate));
            BindableLayout.SetItemTemplate(systemCheckOptions, new DataTemplate(LoadCheckBoxTemplate));
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // The load is awaited before subscribing, so change messages are handled only once the
            // initial betslip is in place.
            await viewModel.SetInitalBetslipModule();

            // The handler only ever hides the upload control and never shows it. Upload is hidden
            // when `arg` is false, or when `arg` is true and `PrifakjamPromenetiKvoti` is false.
            // It is also hidden when `arg` is true and both flags are true. With `arg` true,
            // `PrifakjamPromenetiKvoti` true and `PrifakjamPogolemiKvoti` false, visibility is
            // left unchanged.
            MessagingCenter.Subscribe<Services.LiveOddsByPairsService, bool>(this, "HasLiveOddsChanges", (sender, arg) =>
            {
                if (!arg)
                {

                 viewModel.IsUploadVisible=false;
               
                }
                else
                {
                    if (arg && App.PrifakjamPromenetiKvoti == false)
                        viewModel.IsUploadVisible = false;
                    else
                    {
                        if (arg && App.PrifakjamPogolemiKvoti == true)
                            viewModel.IsUploadVisible = false;
                            
                    }
                }
            });


        }


        private async void DeleteButton_Clicked(object sender, EventArgs e)
        {
            // The shared static `SLID` on the live-odds service is reset before the ticket is
            // cleared.
            Services.LiveOddsByPairsService.SLID = 0;

            viewModel.DeleteTicket();
            viewModel.EmptyTicket();

            // Tip selections on the live pairs are removed after the ticket is emptied. The
            // current pair count `BrPar` is then sent as the "ShellCounter" message body, so that
            // subscribers can refresh their counter.
            await LiveMatchesDeleteTips.RemoveAllSelectedTipsFromAllLivePairs();
            MessagingCenter.Send<string>(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");
            
        }

        private void CreateSystem_Clicked(object sender, EventArgs e)
        {
            viewModel.CreateSystem();
            // The static `Sis` value is cleared after the view model builds the system.
            TicketSelectedDataViewModel.TiketJsStatic.Sis = "";

        }

        private void PairSelection_Clicked(object sender, EventArgs e)
        {
            // `Convert.ToInt32` turns a null `CommandParameter` into 0 and throws
            // `FormatException` on a non-numeric string.
            var pair_id = Convert.ToInt32(((Plugin.InputKit.Shared.Controls.CheckBox)sender).CommandParameter);
            viewModel.MovePairs(pair_id);
        }
        public void Save_Clicked(object sender, EventArgs e)
        {
            viewModel.SaveSystemExecuteNew();

        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.CancelSystem();
           
        }
        private void EditButton_Clicked(object sender, EventArgs e)
        {
            var smsId = Convert.ToInt32(((Button)sender).CommandParameter);
            TicketSelectedDataViewModel.TiketJsStatic.Sis = "";



        }



        private async void BtnUpload_Clicked(object sender, EventArgs e)
        {
            await viewModel.ExecuteUpload();
        }

        private void TicketMsgButton_Clicked(object sender, EventArgs e)
        {
            viewModel.UpdateCalculateResUI();
        }

        private async void TicketAcceptButton_Clicked(object sender, EventArgs e)
        {
            viewModel.UpdateCalculateResUI();
          await  Task.Delay(3000);

        }

        protected async override void OnDisappearing()
        {
            base.OnDisappearing();

            // The view model's `StakeChangedCall` flag is turned off first, before the teardown
            // steps below.
            viewModel.StakeChangedCall = false;
            try
            {
                // This stops the shared live-odds service from calling its API while the page is
                // hidden.
                App.LiveOddsService.AllowApiCall = false;

                MessagingCenter.Unsubscribe<string>(this, App.STOPWATCH_CALL);
                // Paired with the subscription in `OnAppearing`, so the upload-hiding callback
                // stops once the page is no longer shown.
                MessagingCenter.Unsubscribe<Services.LiveOddsByPairsService, bool>(this, "HasLiveOddsChanges");

                GC.Collect(2, GCCollectionMode.Forced);

                // A system left in edit mode is cancelled, so leaving the page does not keep a
                // half-edited system.
                if (viewModel.IsEditMode)
                {
                    await viewModel.CancelSystem();
                }

            }
            catch (Exception)
            {

                throw;
            }


        }

        private async void Stake_Changed(object sender, FocusEventArgs e)
        {
            await viewModel.StakeChangedExecute();
        }

        private async void AcceptChanges_Clicked(object sender, EventArgs e)
        {

           await viewModel.AcceptOddsChangesExecute();
            
        }

        private async void dropDownPaymentOption_PropertyChanging(object sender, EventArgs e)
        {
            // `NewItemIndex` is -1 when nothing is selected, and that case is ignored entirely.
            var index = (e as Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs).NewItemIndex;

            if (index != -1)
            {
                // This assignment is overwritten below unless the online branch returns early. For
                // example, with online betting disabled, index 1 and no "jwt" entry, the method
                // stays Terminal and only the login popup appears.
                if (App.IsOnlineBettingEnabled == false)
                {
                    App.SelectedPaymentMethod = (int)PaymentMethodEnum.Terminal;
                }


                // Index 0 is the terminal option. It turns off free bets and vouchers and sets
                // both the dropdown item and the placeholder to the terminal text.
                if (index == 0)
                {
                    App.SelectedPaymentMethod = (int)PaymentMethodEnum.Terminal;
                    viewModel.IsFreeBetEnabledBetslip = false;
                    viewModel.IsVouchersShow =   false;
                    viewModel.IsVouchersForUserEnabled = false;
                    dropDownPaymentOption.SelectedItem = TranslationsStatic.OBKladionica;
                    viewModel.PlaceholderPaymentMethod = TranslationsStatic.OBKladionica;
                }
                else
                {
                    // A "jwt" entry in the application properties counts as being logged in.
                    // Without it, the login popup is shown and the handler returns before
                    // `PaymentOptionSelected` is updated.
                    if (!Application.Current.Properties.ContainsKey("jwt"))
                    {
                        await PopupNavigation.Instance.PushAsync(new LogInPage(), true);
                        return;
                    }
                    App.SelectedPaymentMethod = (int)PaymentMethodEnum.Online;
                    viewModel.PlaceholderPaymentMethod = TranslationsStatic.OnlineTrans;
                    dropDownPaymentOption.SelectedItem = TranslationsStatic.OnlineTrans;

                    
                    // Free bet is enabled only when the app flag is on and `balance.item2` is
                    // above 0. It is not switched off here otherwise.
                    if ((App.IsFreeBetEnabled) && App.CurrentUser.balance.item2 > 0 )
                    {
                        viewModel.IsFreeBetEnabledBetslip = true;
                    }

                    if (App.IsVouchersMoreThenOne)
                    {
                        viewModel.IsVouchersShow = true;
                    }

                    

                }
                // Copies the chosen method into the view model for both branches that reach this
                // line.
                viewModel.PaymentOptionSelected = App.SelectedPaymentMethod;
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {


            await PopupNavigation.Instance.PushAsync(new ContentViews.PopUpCheckBoxesHIgherOdds(), true);
        }

        private async void Vouchers_Button_Clicked_1(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new ContentViews.BetslipVouchersContentView(viewModel), true);
        }

        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {

            var checkBox = (Xamarin.Forms.CheckBox)sender;

            // Each option's `BindingContext` is its `SystemField` item from the bindable layout.
            SystemField systemField = (SystemField)checkBox.BindingContext;

            if (systemField != null)
            {
                // The view model receives a new object carrying only `IsSelected` and `Name`, not
                // the bound item itself.
                SystemField TempSF = new SystemField()
                {
                    IsSelected = systemField.IsSelected,
                    Name = systemField.Name,


                };

                viewModel.SelectSystemExecute(TempSF);
            }
        }

        private async void Button_Clicked_2(object sender, EventArgs e)
        {
           
            // Sets the stake to the minimum and then runs the same recalculation as a stake focus
            // change.
            viewModel.Uplata = viewModel.MinStake;

            await viewModel.StakeChangedExecute();
        }

        private void RadioButton_Checked_1(object sender, EventArgs e)
        {
            
                var radioButton = (Xamarin.Forms.RadioButton)sender;

                SystemField systemField = (SystemField)radioButton.BindingContext;

                if (systemField != null)
                {
                    SystemField TempSF = new SystemField()
                    {
                        IsSelected = systemField.IsSelected,
                        Name = systemField.Name,


                    };

                    viewModel.SelectSystemExecute(TempSF);
                }
            
        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var radioButton =(Xamarin.Forms.RadioButton)sender;
            
            // The selection flag is the button's new checked state.
            bool tempIsSelected = e.Value;

            SystemField systemField = (SystemField)radioButton.BindingContext;

            if (systemField != null)
            {
                // Uses the event's new checked value instead of the bound item's `IsSelected`.
                SystemField TempSF = new SystemField()
                {
                    IsSelected = tempIsSelected,
                    Name = systemField.Name,


                };

                viewModel.SelectSystemExecute(TempSF);
            }

        }

        private void RadioButton_Clicked(object sender, EventArgs e)
        {
            var rb = (Plugin.InputKit.Shared.Controls.RadioButton)sender;


            bool tempIsSelected = rb.IsChecked;

            SystemField systemField = (SystemField)rb.BindingContext;


            // Other options are cleared by name before the clicked one is reported, which keeps at
            // most one option selected. Items whose name matches the clicked one keep their state.
            foreach (var item in viewModel.DropDownOptionsFields)
            {
                if (systemField.Name != item.Name)
                {
                    item.IsSelected = false;
                }
            }


            if (systemField != null)
            {
                SystemField TempSF = new SystemField()
                {
                    IsSelected = tempIsSelected,
                    Name = systemField.Name,


                };

                viewModel.SelectSystemExecute(TempSF);
            }
        }
    }
}
