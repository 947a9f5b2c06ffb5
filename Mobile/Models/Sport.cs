namespace Mobile.Models
{
    /// <summary>
    /// A sport of the offer and results menus: the live sport item under the name the offer uses.
    /// </summary>
    public class Sport : LiveModels.LiveSport
    {
    }
}
