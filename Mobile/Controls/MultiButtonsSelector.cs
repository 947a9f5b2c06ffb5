/*
 * Chooses a data template for each list item by casting it to Pair and reading its
 * ThreeTwoOneWayOrOverUnder code. Codes 0, 1, 2 and 3 map to ThreeTemplate, TwoTemplate,
 * OneTemplate and OverUnderTemplate in that order, and any other code falls back to ThreeTemplate.
 */
using Mobile.Models;
using Xamarin.Forms;

namespace Mobile.Controls
{
    public class MultiButtonsSelector : DataTemplateSelector
    {
        public DataTemplate ThreeTemplate { get; set; }
        public DataTemplate TwoTemplate { get; set; }
        public DataTemplate OneTemplate { get; set; }
        public DataTemplate OverUnderTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Every item must be a Pair, because each check casts it directly.
            if (((Pair)item).ThreeTwoOneWayOrOverUnder == 0)
            {
                return ThreeTemplate;
            }
            if (((Pair)item).ThreeTwoOneWayOrOverUnder == 1)
            {
                return TwoTemplate;
            }
            if (((Pair)item).ThreeTwoOneWayOrOverUnder == 2)
            {
                return OneTemplate;
            }
            if (((Pair)item).ThreeTwoOneWayOrOverUnder == 3)
            {
                return OverUnderTemplate;
            }

            // For example, a code of 5 or -1 reaches this line and renders with the three-button
            // template.
            return ThreeTemplate;
        }
    }
}
