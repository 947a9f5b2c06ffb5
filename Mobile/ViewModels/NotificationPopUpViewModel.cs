/*
 * Holds the text, title, image, company, web link and close-button label that a notification
 * pop-up binds to. Each property writes its backing field through SetProperty, so bound views are
 * told when it changes.
 */
namespace Mobile.ViewModels
{
    public class NotificationPopUpViewModel : BaseViewModel
    {
        string _text;
        string _naslov;
        string _imageNotification;
        /// <summary>
        /// These three backing fields are public; assigning them directly skips SetProperty, so
        /// bound views are not told of the change.
        /// </summary>
        public string _company;
        public string _redirectUrlToWeb;
        public string _closeButtonText;

        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }
        public string Naslov
        {
            get { return _naslov; }
            set { SetProperty(ref _naslov, value); }
        }
        public string ImageNotification
        {
            get { return _imageNotification; }
            set { SetProperty(ref _imageNotification, value); }
        }
        public string Company
        {
            get { return _company; }
            set { SetProperty(ref _company, value); }
        }
        public string RedirectUrlToWeb
        {
            get { return _redirectUrlToWeb; }
            set { SetProperty(ref _redirectUrlToWeb, value); }
        }
        public string CloseButtonText
        {
            get { return _closeButtonText; }
            set { SetProperty(ref _closeButtonText, value); }
        }
    }
}
