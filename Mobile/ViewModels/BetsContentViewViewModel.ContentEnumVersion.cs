/*
 * Keeps the bound bet list and chooses which content section is visible. UpdateBinding replaces
 * the list's items and sets DisplayData and VisibleContent to match them, so callers reuse one
 * collection instead of rebinding a new one.
 */
using MobileCommon;
using Mobile.Enums;
using System.Linq;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public partial class BetsContentViewViewModel : BaseViewModel
    {
        public Command RefreshCommand { get; set; }
        #region Constructor

        public BetsContentViewViewModel()
        {
            DisplayData = false;
            Data = new ExtendedObservableCollection<object>();
            RefreshCommand = new Command(async () => await ExecuteRefreshCommand());
        }

        /// <summary>
        /// The parameter named Data hides the property, so the property is reached through
        /// this.Data.
        /// </summary>
        public async void UpdateBinding(System.Collections.IEnumerable Data, bool asPopup = false)
        {
            // Clearing before the null check means null input also leaves the list empty.
            this.Data.Clear();

            if (Data == null)
            {
                DisplayData = false;
                return;
            }
            this.Data.AddRange(Data.OfType<object>().ToList());

            if (Data.OfType<object>().Count() == 0)
            {
                DisplayData = false;
                // For example, an empty input with asPopup true shows EmptyPopupContent.
                VisibleContent = asPopup ? ContentEnum.EmptyPopupContent : ContentEnum.EmptyContent;
            }
            else
            {
                DisplayData = true;
                VisibleContent = ContentEnum.MainContent;
            }

        }
        #endregion
    }
}
