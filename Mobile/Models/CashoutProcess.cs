/*
 * Result shape with a boolean status and a title and text message.
 */
namespace Mobile.Models
{
    public class CashoutProcess
    {
        public bool status { get; set; }
        public string title { get; set; }
        public string text { get; set; }
    }
}
