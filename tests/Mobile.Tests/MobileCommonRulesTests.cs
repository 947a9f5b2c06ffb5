/*
 * Unit checks of MobileCommon formatting, run without a host. OddsFormatters.FormatQuote is
 * checked for both decimal and text input, and BetO2CurrencyFormater for a named culture beside
 * its default.
 */
using MobileCommon;
using MobileCommon.Helpers;
using Xunit;

namespace Mobile.Tests
{
    public class MobileCommonRulesTests
    {
        [Theory]
        [InlineData(150.4, "150")]
        [InlineData(12.34, "12.3")]
        [InlineData(2.5, "2.50")]
        [InlineData(1, "0.00")]
        public void Odds_are_printed_with_fewer_decimals_as_they_grow(double odd, string shown)
        {
            // Decimals fall from two to one to none as the odd grows, for example 2.5 → "2.50",
            // 12.34 → "12.3", 150.4 → "150"; an odd of 1 prints "0.00".
            Assert.Equal(shown, OddsFormatters.FormatQuote((decimal)odd));
        }

        [Fact]
        public void A_named_money_format_is_found_by_the_name_it_was_added_under_and_keeps_its_own_digits()
        {
            var money = new BetO2CurrencyFormater("EUR", "€", 3, 8, ".", ",", 2);
            money.AddCulture("MKD", "den", 3, 8, ".", ",", 3);
            // "MKD" keeps its own three digits and suffix, while the unnamed call uses the
            // constructor's EUR format with two digits.
            Assert.Equal("1.234,568 den", money.DecimalToCurrencyString(1234.5678m, "MKD"));
            // The ISO string has no group separator and uses a point.
            Assert.Equal("1234.568", money.DecimalToIsoDecimalString(1234.5678m, "MKD"));
            Assert.Equal("1.234,57 €", money.DecimalToCurrencyString(1234.5678m));
        }

        [Theory]
        [InlineData("2.5", "2.50")]
        [InlineData("", "0.00")]
        [InlineData("abc", "0.00")]
        public void Odds_given_as_text_are_read_with_a_decimal_point(string odd, string shown)
        {
            // Empty or unreadable text gives "0.00" rather than throwing.
            Assert.Equal(shown, OddsFormatters.FormatQuote(odd));
        }
    }
}
