/*
 * Result shape with a status flag, a user id and a message title and body.
 */
namespace Mobile.Models
{
    public class ChosenBonusDTO
    {
        public bool Status { get; set; }
        public string UserId { get; set; }
        public string MessageTitle{ get; set; }
        public string MessageBody { get; set; }
    }
}
