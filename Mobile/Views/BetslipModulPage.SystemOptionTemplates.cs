/*
 * Builds the two item views for the betslip's system options: a radio button inside a horizontal
 * group, or a check box beside a label. Both take their text from Name and keep IsSelected in sync
 * both ways. User actions go to the page's RadioButton_Clicked and CheckBox_CheckedChanged
 * handlers. Each view is returned without a parent, so the caller places it, and its bindings
 * resolve against the binding context it inherits.
 */
using Mobile.Helpers;
using Mobile.ViewModels;
using MvvmHelpers;
using Plugin.InputKit.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RadioButton = Plugin.InputKit.Shared.Controls.RadioButton;
using CheckBox = Xamarin.Forms.CheckBox;

namespace Mobile.Views
{
    public partial class BetslipModulPage : ContentPage
    {
        private View LoadRadioButtonTemplate()
        {
            RadioButton customRadioBTN = new RadioButton();
            customRadioBTN.BackgroundColor = Color.Transparent;
            customRadioBTN.TextColor = (Color)App.Current.Resources["Primary"];
            customRadioBTN.TextFontSize = 12;
            customRadioBTN.SetBinding(RadioButton.TextProperty, "Name");
            customRadioBTN.SetBinding(RadioButton.IsCheckedProperty, "IsSelected", mode: BindingMode.TwoWay);

            customRadioBTN.Clicked += RadioButton_Clicked;

            // The group holds only this one button, and zero margin, padding and spacing leave the
            // button's 2-unit padding as the only inset.
            RadioButtonGroupView radioButtonGroupView = new RadioButtonGroupView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent
            };
            customRadioBTN.Padding = new Thickness(2);
            radioButtonGroupView.Children.Add(customRadioBTN);


            return radioButtonGroupView;
        }

        private View LoadCheckBoxTemplate()
        {
            StackLayout stackLayout = new StackLayout()
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };

            CheckBox checbocSubmit = new CheckBox() { StyleId = "sysChecbocSubmit" };

            checbocSubmit.SetBinding(CheckBox.IsCheckedProperty, "IsSelected", mode: BindingMode.TwoWay);
            // CheckedChanged is raised whenever IsChecked changes, including when the two-way
            // binding pushes IsSelected from the item, not only on taps.
            checbocSubmit.CheckedChanged += CheckBox_CheckedChanged;


            stackLayout.Children.Add(checbocSubmit);

            Label Lab = new Label() { StyleId = "LabelSystemChecked" };
            // The style is applied first; the locally set TextColor then overrides any colour the
            // style sets.
            Lab.Style = (Style)App.Current.Resources["labelSmallFont"];
            Lab.TextColor = (Color)App.Current.Resources["Primary"];
            Lab.HorizontalTextAlignment = TextAlignment.Center;
            Lab.VerticalTextAlignment = TextAlignment.Center;

            Lab.SetBinding(Label.TextProperty, "Name");

            stackLayout.Children.Add(Lab);


            return stackLayout;
        }
    }

}
