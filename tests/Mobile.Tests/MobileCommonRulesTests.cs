using System;
using System.Collections.Generic;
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

        [Fact]
        public void Money_follows_the_culture_the_server_names()
        {
            var f = new BetO2CurrencyFormater();
            f.AddCulture("MKD", "den", 3, 8, ".", ",", 2);
            f.AddCulture("EUR", "€", 3, 8, ",", ".", 2, MakeDefault: true);

            Assert.Equal("1.234,50 den", f.DecimalToCurrencyString(1234.5m, "mkd"));
            Assert.Equal("1,234.50 €", f.DecimalToCurrencyString(1234.5m));
            Assert.Equal(2.35m, f.DecimalToNormalizedDecimal(2.345m));
            Assert.Throws<ArgumentException>(() => f.AddCulture("eur", "€", 3, 8, ",", ".", 2));
        }

        [Fact]
        public void Day_labels_name_today_tomorrow_yesterday_a_weekday_or_the_date()
        {
            var words = new List<string> { "today", "tomorrow", "yesterday", "mon", "tue", "wed", "thu", "fri", "sat", "sun" };
            string Label(int days) => CalculateDayOrDate.calculateDayOrDate(DateTime.Now.Date.AddDays(days).ToString("s"), words);

            Assert.Equal("today", Label(0));
            Assert.Equal("tomorrow", Label(1));
            Assert.Equal("yesterday", Label(-1));
            Assert.Equal(words[3 + ((int)DateTime.Now.AddDays(3).DayOfWeek + 6) % 7], Label(3));
            Assert.Equal(DateTime.Now.Date.AddDays(-5).ToString("dd.MM.yyyy"), Label(-5));
        }

        [Fact]
        public void Payout_thresholds_include_both_bounds_and_the_first_range_wins()
        {
            var limits = new MaxDobivkaPragovi
            {
                Ranges = new List<BetO2Range<int>>
                {
                    new BetO2Range<int> { Lower = 0, Upper = 100 },
                    new BetO2Range<int> { Lower = 100, Upper = 200 }
                }
            };

            Assert.Same(limits.Ranges[0], limits.ContainsValue(100));
            Assert.Same(limits.Ranges[1], limits.ContainsValue(200));
            Assert.Null(limits.ContainsValue(201));
            Assert.Throws<NullReferenceException>(() => new MaxDobivkaPragovi().ContainsValue(1));
        }

        [Theory]
        [InlineData("1.80", "2.10", 1, false)]
        [InlineData("2.10", "1.80", -1, false)]
        [InlineData("1.80", "1.80", 0, true)]
        [InlineData("1.80", "0", 2, true)]
        public void A_slip_pair_marks_a_moved_odd_and_hides_upload_until_it_is_back(string initial, string now, int style, bool upload)
        {
            var pair = new TiketParoviJSMin { K1Initial = initial };
            pair.K1 = initial;
            pair.K1 = now;

            Assert.Equal(style, pair.K1Style);
            Assert.Equal(upload, pair.IsUploadVisible);
        }
    }
}
