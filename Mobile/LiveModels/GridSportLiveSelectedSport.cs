/*
 * Groups references to Xamarin.Forms controls with no logic: two name labels, three coefficient
 * buttons, two game-result labels, a CachedImage and a finish label.
 */
using FFImageLoading.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Mobile.LiveModels
{
    public class GridSportLiveSelectedSport
    {
        public Label hostName { get; set; }
        public Label visitorName { get; set; }
        public Button coefficientOne { get; set; }
        public Button coefficientTwo { get; set; }
        public Button coefficientThree { get; set; }
        public Label resultGameHost { get; set; }
        public Label resultGameVisitor { get; set; }
        public CachedImage imageClosed { get; set; }
        public Label finishLabel { get; set; }

    }
}
