/*
 * Menu destinations, an empty sub-menu set, and the two payment methods.
 */
namespace Mobile.Models
{
    public enum MenuItemType
    {
        BettingMasterPage,
        LiveAllMatchesBySport,
        MyBetsPage,
        VoucherPage,
        BetsPage,
        BetslipCheckStatusPage
    }

    public enum SubMenuItemType
    {
    }

    public enum PaymentMethodEnum
    {
        Terminal,
        Online
    }
}
