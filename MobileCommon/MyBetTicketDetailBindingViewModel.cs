/*
 * Internal class that exposes a Mapping method taking a TiketViewModel.
 */
namespace MobileCommon
{
    class MyBetTicketDetailBindingViewModel
    {
        public void Mapping(TiketViewModel tiket)
        {
        }
    }


}
