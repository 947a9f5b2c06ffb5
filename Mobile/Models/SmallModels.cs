namespace Mobile.Models
{
    /// <summary>
    /// A subject of the send-message picker: the same index and name as a BettingType.
    /// </summary>
    public class PickerMessegesDropdown : BettingType
    {
    }

    public class TabsMyProfile
    {
        public int IntTab { get; set; }
        public string NameTab { get; set; }
    }

    public class SystemField
    {
        public string Name { get; set; }
        public bool IsSelected { get; set; }
    }
}
