/*
 * Lets the user pick at most one of two options, each mirrored in a static flag on App. The
 * constructor loads both checkboxes from those flags, and each handler writes its box's state
 * back. Checking either box clears the other box and its flag.
 */
using Mobile.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpCheckBoxesHIgherOdds : PopupPage
    {
        PopUpCheckBoxesHIgherOddsViewModel viewModel;
        public PopUpCheckBoxesHIgherOdds ()
		{
			InitializeComponent ();
            BindingContext = viewModel = new PopUpCheckBoxesHIgherOddsViewModel();
            // Both flags being true cannot survive loading: when checkPogolemi is set true and its
            // handler runs, it clears checkPromeni and its flag.
            checkPromeni.IsChecked = App.PrifakjamPromenetiKvoti;
            checkPogolemi.IsChecked = App.PrifakjamPogolemiKvoti;
        }

        private void checkPogolemi_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            bool isChecked = (sender as CheckBox).IsChecked;
            if (isChecked == true)
            {
                // Clearing the flag directly keeps App consistent even if the other box was
                // already unchecked.
                checkPromeni.IsChecked = false;
                App.PrifakjamPromenetiKvoti = false;
            }
            App.PrifakjamPogolemiKvoti = isChecked;
        }

        private void checkPromeni_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            bool isChecked = (sender as CheckBox).IsChecked;
            if (isChecked == true)
            {
                checkPogolemi.IsChecked = false;
                App.PrifakjamPogolemiKvoti = false;
            }
            App.PrifakjamPromenetiKvoti = isChecked;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Neither call is awaited, so the shell page beneath is popped without waiting for the
            // popup to close.
            Navigation.PopPopupAsync();
            Xamarin.Forms.Shell.Current.Navigation.PopAsync();
        }
    }
}
