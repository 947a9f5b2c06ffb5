using Mobile.ViewModels;
using Xunit;

namespace Mobile.Tests
{
    public class StartupTests
    {
        [Fact]
        public void Start_loads_translations_settings_and_money_format_then_shows_the_betting_tab()
        {
            using var host = TestApp.Start();

            Assert.True(App.isSuccessStartup);
            Assert.NotEmpty(App.Trans);
            Assert.NotNull(App.postavki.PostavkaMinUplataTiket);
            Assert.NotEmpty(App.bo2Formater.CurrencySymbol());
            Assert.Equal(0, TicketSelectedDataViewModel.TiketJsStatic.BrPar);
            Assert.True(App.stopWatch.IsRunning);

            var screen = host.Execute("show");
            Assert.Contains("BettingMasterPage", screen);
            Assert.Contains("Najigrani", screen);
            Assert.Contains("Fudbal", screen);
        }
    }
}
