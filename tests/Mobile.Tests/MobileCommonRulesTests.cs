using MobileCommon.Helpers;
using Xunit;

namespace Mobile.Tests
{
    public class MobileCommonRulesTests
    {
        /// <summary>
        /// An odd of exactly 1 prints as 0.00, the same as text that cannot be read as a number.
        /// </summary>
        [Theory]
        [InlineData(150.4, "150")]
        [InlineData(12.34, "12.3")]
        [InlineData(2.5, "2.50")]
        [InlineData(1, "0.00")]
        public void Odds_are_printed_with_fewer_decimals_as_they_grow(double odd, string shown)
        {
            Assert.Equal(shown, OddsFormatters.FormatQuote((decimal)odd));
        }

        [Theory]
        [InlineData("2.5", "2.50")]
        [InlineData("", "0.00")]
        [InlineData("abc", "0.00")]
        public void Odds_given_as_text_are_read_with_a_decimal_point(string odd, string shown)
        {
            Assert.Equal(shown, OddsFormatters.FormatQuote(odd));
        }
    }
}
