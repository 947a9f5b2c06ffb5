namespace Mobile.Enums
{
    /// <summary>
    /// Live sport ids as the live feed sends them (see FromShortSportToIntSportID).
    /// </summary>
    public enum EnumSport
    {
        Football = 0,
        Handball = 7,
        IceHockey = 8,
        WaterPolo = 9,
        Snooker = 19,
        Basketball = 22,
        Futsal = 29,
        Tennis = 37,
        Volleyball = 38,
        Baseball = 39,
        AmericanFootball = 41,
        RugbyUnion = 42,
        TableTennis = 45,
        BeachSoccer = 46,
        EFootball = 53,
        Badminton = 56,
        RugbyLeague = 57
    }
}
