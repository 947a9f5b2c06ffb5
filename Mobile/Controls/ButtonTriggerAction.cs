/*
 * Runs when its trigger fires and, if the target element is a Button, copies the configured
 * BackgroundColor onto it; any other element is left untouched.
 */
using Xamarin.Forms;

namespace Mobile.Controls
{
    public partial class ButtonTriggerAction:TriggerAction<VisualElement>
    {
        public Color BackgroundColor { get; set; }

        protected override void Invoke(VisualElement visual)
        {
            if(!(visual is Button button))
            {
                return;
            }

            if(BackgroundColor!=null)
                button.BackgroundColor = BackgroundColor;
        }
    }
}
