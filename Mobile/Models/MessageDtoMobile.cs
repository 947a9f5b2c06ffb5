/*
 * Extends MessageDTO with display fields, plus DisplayDI, which passes the inherited CreatedDate
 * as text to CalculateDayOrDateMobile.CalculateDayOrDate on each read.
 */
using MobileCommon;
using Mobile.Helpers;

namespace Mobile.Models
{
   public  class MessageDtoMobile : MessageDTO
    {
        public string PlainText { get; set; }
        public decimal Opacity { get; set; }
        public string ImageSource { get; set; }
        public bool ImageSourceIsVisible { get; set; }
        public bool LabelTextIsVisible { get; set; }
        public string DisplayDI { get { return CalculateDayOrDateMobile.CalculateDayOrDate(base.CreatedDate.ToString()); } }
    }
}
