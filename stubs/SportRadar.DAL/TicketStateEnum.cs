// Stand-in for the server-side data library: the ticket states the app compares a ticket's
// StatusInt with (1 and 5 are the open states that can be cashed out; 3 is paid out).
namespace SportRadar.DAL.Enums
{
    public enum TicketStateEnum
    {
        Processing = 1,
        Validated = 5
    }
}
