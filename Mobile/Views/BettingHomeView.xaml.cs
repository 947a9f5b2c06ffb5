/*
 * Code-behind for a betting home view that, once its XAML is loaded, subscribes to a static
 * bet-slip service event and to its view model's balance-change event, forwards balance changes to
 * ChangeBetSlipBadge, and keeps fields for filter selection and scroll tracking.
 */
using Mobile.Controls;
using Mobile.Services;
using Mobile.Views.BetCard;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BettingHomeView : ContentView
    {
        public BettingHomeView()
        {
            InitializeComponent();
            // The service event is static, so it keeps a reference to this view for as long as the
            // subscription lasts.
            BetSlipService.ShowBetSlipBadge += BetSlipService_ShowBetSlipBadge;
            vm.ClientBalanceChange += Vm_ClientBalanceChange;
        }

        private void Vm_ClientBalanceChange(object sender, bool e)
        {
            // The boolean from the balance event is passed through unchanged, with null in the
            // first argument.
            ChangeBetSlipBadge(null, e);
        }

        #region Animation Bariables

        /// <summary>
        /// The filter state starts on Popular, one of the three enum values.
        /// </summary>
        private ActiveFilterState activeState = ActiveFilterState.Popular;
        enum ActiveFilterState { Popular, Live, SportsandCompetition };
        private bool userHasInteracted = false;
        bool isClicked = false;
        bool isClickedOnce = false;
        private List<Components.FilterComponent> filterObjects = new List<Components.FilterComponent>();
        private double lastScrollPosition = 0.0;
        private double lastScrollTimerCounter = 0.0;
        private double segmentScrollTimerCounter = 0.0;
        private bool isPageTapped = false;
        #endregion

    }
}
