/*
 * Backs a messages screen with a received tab, a sent tab and a form for sending a message under a
 * chosen topic. Each load method clears Messeges, marks its tab through SelectedTabIndex and the
 * two opacity values, resets the topic picker, fetches from DataStore and then replaces Messeges
 * with a new collection. Received messages have their first image pulled out of the HTML body and
 * are converted to plain text, while sent messages are shown as they arrive. ListPicker builds the
 * topic list from App.LanguageID, and both the picker reset and ExecuteSendMessageCommand depend
 * on it.
 */
using Mobile.Helpers;
using Mobile.Models;
using Mobile.Services;
using MobileCommon;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class UserMessagesViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Emptied at the start of each load and then replaced with a new collection, so bindings
        /// are told about the property change as well as about the clear.
        /// </summary>
        private ObservableCollection<MessageDtoMobile> messeges;
        /// <summary>
        /// 0.3 is the dimmed value for the inactive tab header; the active tab is set to 1.
        /// </summary>
        private decimal _recievedOpacity = 0.3m;
        private decimal _sentOpacity = 0.3m;
        /// <summary>
        /// Holds the unread count as text, or null when there are no unread messages.
        /// </summary>
        private string _messageCounter;
        private PickerMessegesDropdown selectedIndexPicker;
        private ObservableCollection<PickerMessegesDropdown> dropdownsPicker;

        #endregion


        #region Props
        /// <summary>
        /// Resolved from DependencyService on every access and never cached.
        /// </summary>
        public IDataStoreUserMesseges DataStore => DependencyService.Get<IDataStoreUserMesseges>();

        public ObservableCollection<MessageDtoMobile> Messeges
        {
            get { return messeges; }
            set { SetProperty(ref messeges, value); }
        }

        public decimal RecievedOpacity
        {
            get { return _recievedOpacity; }
            set { SetProperty(ref _recievedOpacity, value); }
        }

        public decimal SentOpacity
        {
            get { return _sentOpacity; }
            set { SetProperty(ref _sentOpacity, value); }
        }

        /// <summary>
        /// A plain auto-property with no change notification; the loads set 0 for received and 1
        /// for sent.
        /// </summary>
        public int SelectedTabIndex { get; set; }

        public string MessageCounter
        {
            get { return _messageCounter; }
            set { SetProperty(ref _messageCounter, value); }
        }

        public PickerMessegesDropdown SelectedIndexPicker
        { 
            get { return selectedIndexPicker; }
            set { SetProperty(ref selectedIndexPicker, value); }
        }
        public ObservableCollection<PickerMessegesDropdown> DropdownsPicker
        {
            get { return dropdownsPicker; }
            set { SetProperty(ref dropdownsPicker, value); }
        }

        /// <summary>
        /// The unread count from the last received-messages fetch.
        /// </summary>
        public int UnreadMessagges { get; set; }
        #endregion

        public UserMessagesViewModel()
        {
            Messeges = new ObservableCollection<MessageDtoMobile>();
        }

        /// <summary>
        /// Marks the message as read for App.CurrentUser on the server; the matching entry in
        /// Messeges keeps its Procitana and Opacity values until the next load.
        /// </summary>
        internal async Task ExecuteMarkAsReadMessage(int messageId)
        {
            await DataStore.MarkAsReadMessage(messageId, App.CurrentUser.id);
        }

        /// <summary>
        /// Returns 1 when the response carries a Messages list and 0 when it is null, in which case
        /// Messeges stays empty because it was cleared first; nothing here catches exceptions, so
        /// data-store failures reach the caller.
        /// </summary>
        public async Task<int> ExecuteLoadRecievedItemsCommand()
        {
            Messeges.Clear();
            SelectedTabIndex = 0;
            SentOpacity = 0.3m;
            RecievedOpacity = 1m;
            // Null when the current language has no topic list.
            SelectedIndexPicker = ListPicker().FirstOrDefault();

                ReceivedMessagesDTO response = await DataStore.GetItemsReceivedAsync();

                UnreadMessagges = response.NotReadMessages;

                // Example: 3 unread gives MessageCounter "3", and 0 unread gives null.
                if (UnreadMessagges > 0)
                {
                    MessageCounter = UnreadMessagges.ToString();
                }
                else
                {
                    MessageCounter = null;
                }

                OnPropertyChanged("MessageCounter");


                if (response.Messages != null)
                {
                    List<MessageDtoMobile> lista = new List<MessageDtoMobile>();

                    foreach (MessageDTO m in response.Messages)
                    {
                        // The src of the first img becomes ImageSource, the img nodes are stripped
                        // from the body, and the opacity starts at 0.5.
                        MessageDtoMobile messageDtoMobile = new MessageDtoMobile
                        {
                            ImageSource = HtmlParsingFirstImage(m.Poraka),
                            Poraka = HtMLParser.RemoveAllImageNodes(m.Poraka),
                            ID = m.ID,
                            CreatedDate = m.CreatedDate,
                            Naslov = m.Naslov,
                            Procitana = m.Procitana,
                            Opacity = 0.5m
                        };

                        // HtmlParsingFirstImage returns "" when there is no image, so each message
                        // shows either its image or its text label, never both.
                        if (messageDtoMobile.ImageSource != "")
                        {
                            messageDtoMobile.ImageSourceIsVisible = true;
                            messageDtoMobile.LabelTextIsVisible = false;
                        }
                        else
                        {
                            messageDtoMobile.ImageSourceIsVisible = false;
                            messageDtoMobile.LabelTextIsVisible = true;
                        }

                        // Unread messages are raised to full opacity, and read ones stay at 0.5.
                        if (messageDtoMobile.Procitana == false)
                        {
                            messageDtoMobile.Opacity = 1m;
                        }

                        lista.Add(messageDtoMobile);
                    }


                    // Plain text is built from the body after the images are removed, so no image
                    // markup reaches it.
                    foreach (var item in lista)
                    {
                        item.PlainText = HtmlUtilities.ConvertToPlainText(item.Poraka);
                    }

                    Messeges = new ObservableCollection<MessageDtoMobile>(lista);

                return 1;
                }

            return 0;
        }

        /// <summary>
        /// Follows the same shape as the received load, but it selects tab 1 and keeps each body
        /// unchanged in both Poraka and PlainText. It extracts no image and gives every message
        /// full opacity.
        /// </summary>
        public async Task<int> ExecuteLoadSentItemsCommand()
        {
            IsBusy = true;
            Messeges.Clear();
            SelectedIndexPicker = ListPicker().FirstOrDefault();

                SelectedTabIndex = 1;

                SentOpacity = 1m;
                RecievedOpacity = 0.3m;

                // The response type is the same as for received messages; its NotReadMessages
                // value is not read here.
                ReceivedMessagesDTO response = await DataStore.GetItemsSentAsync();

                if (response.Messages != null)
                {

                    List<MessageDtoMobile> lista = new List<MessageDtoMobile>();

                    foreach (MessageDTO m in response.Messages)
                    {
                        MessageDtoMobile messageDtoMobile = new MessageDtoMobile
                        {
                            Poraka = m.Poraka,
                            ImageSourceIsVisible = false,
                            LabelTextIsVisible = true,
                            ID = m.ID,
                            CreatedDate = m.CreatedDate,
                            Naslov = m.Naslov,
                            Procitana = m.Procitana,
                            Opacity = 1m,
                            PlainText = m.Poraka
                        };

                        lista.Add(messageDtoMobile);

                    }

                    Messeges = new ObservableCollection<MessageDtoMobile>(lista);

                return 1;
                }
                return 0;
        }

        /// <summary>
        /// Returns true only when the server answers with the string "OK". Any exception, including
        /// one from a topic lookup that finds nothing, gives false.
        /// </summary>
        public async Task<bool> ExecuteSendMessageCommand(string text, int index)
        {
            try
            {
                // -1 means no picker selection, and it is mapped to the first topic.
                if (index == -1)
                {
                    index = 0;
                }

                // The topic is found by its Index, not by list position. For a language other than
                // "1" or "4" the list is empty, so .Name throws and the catch returns false.
                string topicName = ListPicker().Where(x => x.Index == index).FirstOrDefault().Name;

                    object response = await DataStore.SendMessageToAdmin(App.CurrentUser.id, text, topicName, App.CurrentUser.id.ToString(), null);

                    // The "as string" cast makes any non-string response compare unequal, so it
                    // gives false.
                    if (response as string == "OK")
                    {
                        return true;
                    }

                    return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Builds a new list on every call, with Index values counted from 0: four topics when
        /// LanguageID is "4", six when it is "1", and none for any other language.
        /// </summary>
        public List<PickerMessegesDropdown> ListPicker()
        {
            List<PickerMessegesDropdown> pickerMessegesDropdown = new List<PickerMessegesDropdown>();
            if (App.LanguageID == "4")
            {
                pickerMessegesDropdown.Add(new PickerMessegesDropdown { Index = 0, Name = "Problem prilikom registrcije" });
                pickerMessegesDropdown.Add(new PickerMessegesDropdown { Index = 1, Name = "Problem prilikom uplate" });
                pickerMessegesDropdown.Add(new PickerMessegesDropdown { Index = 2, Name = "Problem prilikom isplate" });
                pickerMessegesDropdown.Add(new PickerMessegesDropdown { Index = 3, Name = "Ostalo" });
            }
            if (App.LanguageID == "1")
            {
                pickerMessegesDropdown.Add(new PickerMessegesDropdown { Index = 0, Name = "Проблем при регистрација" });
                pickerMessegesDropdown.Add(new PickerMessegesDropdown { Index = 1, Name = "Проблем при уплата" });
                pickerMessegesDropdown.Add(new PickerMessegesDropdown { Index = 2, Name = "Останато" });
                pickerMessegesDropdown.Add(new PickerMessegesDropdown { Index = 3, Name = "Верификација" });
                pickerMessegesDropdown.Add(new PickerMessegesDropdown { Index = 4, Name = "Предна страна" });
                pickerMessegesDropdown.Add(new PickerMessegesDropdown { Index = 5, Name = "Невалиден профил" });
            }
            
            return pickerMessegesDropdown;
        }
        /// <summary>
        /// Replaces DropdownsPicker with a fresh topic list and selects its first entry;
        /// SelectedIndexPicker is set twice, so bindings see two changes.
        /// </summary>
        public void SelectFirstPickerIndex()
        {
            DropdownsPicker = new ObservableCollection<PickerMessegesDropdown>(ListPicker());
            SelectedIndexPicker = new PickerMessegesDropdown();
            SelectedIndexPicker = DropdownsPicker.FirstOrDefault();
        }

        /// <summary>
        /// Parses the HTML with HtmlAgilityPack and returns the src of the first img element. It
        /// returns "" when there is no img or no src, so "&lt;p&gt;x&lt;/p&gt;&lt;img
        /// src='a.png'&gt;" gives "a.png".
        /// </summary>
        private string HtmlParsingFirstImage(string html)
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);
            

            if(doc.DocumentNode.Descendants("img").Count() > 0)
            {
                // GetAttributes("src") returns the matching attributes of that first img, and only
                // the first one's value is used.
                var myImage = doc.DocumentNode.Descendants("img").FirstOrDefault().GetAttributes("src");
                if (myImage != null)
                {
                    return myImage.FirstOrDefault()?.Value ?? "";
                }
                return "";
            }
            else
            {
                return "";
            }
            
        }
    }
}
