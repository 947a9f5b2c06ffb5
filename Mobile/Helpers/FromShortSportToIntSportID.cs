
/*
 * Maps a sport's short code to its integer sport ID with a fixed switch, and turns an ID into a
 * sport name through App.Broker in the current App.Language.
 */
namespace Mobile.Helpers
{
    public static class FromShortSportToIntSportID
    {
        public static int ConvertSportShortToInt(string sportShort)
        {

            // Matching is exact and case-sensitive. FU, any unknown code and null all return 0, so
            // a 0 result does not tell them apart.
            switch (sportShort)
            {
                case "TT":
                    return 45;
                case "T":
                    return 37;
                case "V":
                    return 38;
                case "BB":
                    return 39;
                case "B":
                    return 22;
                case "FU":
                    return 0;
                case "H":
                    return 7;
                case "IH":
                    return 8;
                case "AF":
                    return 41;
                case "WP":
                    return 9;
                case "EF":
                    return 53;
                case "BT":
                    return 56;
                case "RL":
                    return 57; 
                case "RU":
                    return 42;
                case "B3":
                    return 58;
                case "BS":
                    return 46;
                case "BV":
                    return 59;
                default:
                    return 0;
            }
        }

        public static string ConvertIntToSportName(int intSport)
        {
            return App.Broker.GetSportNaziv(intSport,App.Language);
        }
    }
}
