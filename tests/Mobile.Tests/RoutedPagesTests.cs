/*
 * Opens pages that no menu reaches through the host's go command and checks that each lands under
 * BettingMasterPage showing its view model's sample content. The MainPage2 test logs in first,
 * then checks the flyout menu, that choosing an item closes it, and that the menu's logout resets
 * the user. The betslip preview test builds a row cell from the list's own template on the app's
 * thread and clicks its button to check that a row is removed. Each test starts its own host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mobile.Views;
using Xamarin.Forms;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>Pages that no menu opens, reached by their Shell route as `go ROUTE` does.</summary>
    public class RoutedPagesTests
    {
        [Theory]
        [InlineData("LiveCasinoPage", "Live Casino Coming Soon!")]
        [InlineData("MessagesPage", "Registration issues")]
        [InlineData("AnnouncementPage", "[Arilje | Beograd | Kragujevac | Novi Sad | Prokuplje | Ruma]")]
        [InlineData("WithdrawalsPage", "[5] \"6\" \"Test6\"")]
        public void A_route_opens_the_page_with_what_its_view_model_holds(string route, string seen)
        {
            using var host = TestApp.Start();
            // The NAV output shows the absolute route that was built under //BettingMasterPage.
            Assert.Contains("NAV //BettingMasterPage/" + route, host.Execute("go " + route));
            var screen = host.Execute("show");
            Assert.Contains(route, screen);
            Assert.Contains(seen, screen);
        }

        [Fact]
        public void MainPage2_shows_its_menu_beside_the_offer_and_the_menu_logs_the_user_out()
        {
            using var host = TestApp.Start();
            // The two "answer Ne" lines dismiss the prompts asked at login.
            foreach (var line in new[] { "menu Najavete se", "type UserName test", "type Password test1234", "tap NAJAVETE SE", "answer Ne", "answer Ne" })
                host.Execute(line);
            host.Execute("go MainPage2");
            var screen = host.Execute("show");
            Assert.Contains("FLYOUT \"Menu\"", screen);
            Assert.Contains("\"Petar Petrovski\"", screen);
            Assert.Contains("[4] image SL_default_menu.png \"Proveri status na tiket\"", screen);
            Assert.Contains("Button: \"Odjava\"", screen);
            Assert.DoesNotContain("Button: \"Najava\"", screen);

            // The cast fails if the current page is not MainPage2.
            var main = host.Run(() => (MainPage2)Shell.Current.CurrentPage);
            host.Run(() => main.IsPresented = true);
            host.Execute("menu Tiket");
            // Choosing a menu item must close the open flyout.
            Assert.False(main.IsPresented);

            host.Execute("menu Odjava");
            screen = host.Execute("show");
            // After logout the current user's id is the empty Guid.
            Assert.Equal(Guid.Empty, App.CurrentUser.id);
            Assert.Contains("Button: \"Najava\"", screen);
            Assert.DoesNotContain("Button: \"Odjava\"", screen);
        }

        [Fact]
        public void BetslipsPreviewPage_lists_the_sample_slip_and_its_remove_button_drops_a_row()
        {
            using var host = TestApp.Start();
            host.Execute("go BetslipsPreviewPage");
            Assert.Contains("[5] \"Gornik Leczna\"", host.Execute("show"));

            host.Run(() =>
            {
                // The cell is built from the list's own template and bound to the third item, with
                // the list as its parent, so its button acts on that row.
                var list = ((BetslipsPreviewPage)Shell.Current.CurrentPage).FindByName<ListView>("list");
                var cell = (ViewCell)list.ItemTemplate.CreateContent();
                cell.BindingContext = list.ItemsSource.Cast<object>().ElementAt(2);
                cell.Parent = list;
                ((IButtonController)All(cell.View).OfType<Button>().Single()).SendClicked();
            });
            var screen = host.Execute("show");
            Assert.DoesNotContain("OPEN", screen);
            // Removing the item at index 2 moves later rows up by one, so the row listed at [5] is
            // now at [4].
            Assert.Contains("[4] \"Gornik Leczna\"", screen);
            Assert.DoesNotContain("[5]", screen);
        }

        /// <summary>
        /// Depth-first walk returning the element and all of its logical descendants.
        /// </summary>
        static IEnumerable<Element> All(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));
    }
}
