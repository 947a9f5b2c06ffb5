using Xamarin.Forms;

namespace Mobile.Views
{
    public partial class LiveScoreAllScoresForSelectedLeague : ContentPage
    {
    }
}
