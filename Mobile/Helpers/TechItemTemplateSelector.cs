/*
 * Chooses the list cell template for a pair from its ThreeTwoOneWayOrOverUnder code, matching the
 * codes PairHelper uses to load tips.
 */
using Mobile.Models;
using Xamarin.Forms;

namespace Mobile.Helpers
{
   public class TechItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate IsThreeeWay { get; set; }
        public DataTemplate IsTwoWay { get; set; }
        public DataTemplate IsOneWay { get; set; }
        public DataTemplate IsPlayerOverUnder { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {

            // Items must be Pair; anything else throws InvalidCastException here.
            var selectedItem = (Pair)item;

            if (selectedItem.ThreeTwoOneWayOrOverUnder == 0)
            {
                return IsThreeeWay;
            }
            else if (selectedItem.ThreeTwoOneWayOrOverUnder == 1)
            {
                return IsTwoWay;
            }
            else if (selectedItem.ThreeTwoOneWayOrOverUnder == 2)
            {
                return IsOneWay;
            }
            else if (selectedItem.ThreeTwoOneWayOrOverUnder == 3)
            {
                return IsPlayerOverUnder;
            }

           
            // Codes outside 0–3 fall back to the three-way template.
            return IsThreeeWay;
        }
    }
}
