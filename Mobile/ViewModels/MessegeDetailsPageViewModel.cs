/*
 * Holds one message for a details page; ExecuteLoadItemsCommand assigns it to MessageMobile, whose
 * setter raises a notification on every assignment, even when the same object is set again.
 */
using Mobile.Models;

namespace Mobile.ViewModels
{
    class MessegeDetailsPageViewModel : BaseViewModel
    {
        private MessageDtoMobile _messageMobile;

        public MessageDtoMobile Message { get; set; }

        public MessageDtoMobile MessageMobile
        {
            get { return _messageMobile; }
            set 
            {
                _messageMobile = value;
                OnPropertyChanged(nameof(MessageMobile));
            }
        }

        public void ExecuteLoadItemsCommand(MessageDtoMobile m)
        {
            MessageMobile = m;
        }
    }
}
