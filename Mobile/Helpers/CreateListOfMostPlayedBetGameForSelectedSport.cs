/*
 * Builds the most-played bet groups offered for a sport in two parallel forms: plain translated
 * names, and picker templates that pair each name with an ID and a TIPIDS list. Every sport gets
 * the OBThreeWay entry first. Football and basketball each get four more, in the same order in
 * both methods, and any other sportId gets only that first entry. Each call builds new lists from
 * the current TranslationsStatic values, so the names reflect whatever translations are loaded
 * when it runs.
 */
using System.Collections.Generic;
using Mobile.Enums;
using Mobile.Models;

namespace Mobile.Helpers
{
    public static class CreateListOfMostPlayedBetGameForSelectedSport
    {
        /// <summary>
        /// Positions here line up with CreateSportMostPlayedPicker's entries for the same sportId;
        /// for basketball, for example, index 3 is lbQ1Detail in both lists.
        /// </summary>
        public static List<string> CreateSportMostPlayed(int sportId)
        {
            List<string> mostPlayedListNames = new List<string>();
            
            mostPlayedListNames.Add(TranslationsStatic.OBThreeWay);

            if (sportId == (int)EnumSport.Football) //Fudbal sportId
            {
                mostPlayedListNames.Add(TranslationsStatic.DoubleChance);
                mostPlayedListNames.Add(TranslationsStatic.vaVkupnoGolovi);
                mostPlayedListNames.Add(TranslationsStatic.Oblozuvanje_GG); //TipovaID 112,113 (GG/NG)
                mostPlayedListNames.Add(TranslationsStatic.Kombinacii);
            }
            else if (sportId == (int)EnumSport.Basketball) //Kosarka sportId
            {
                mostPlayedListNames.Add(TranslationsStatic.Handicaps);
                mostPlayedListNames.Add(TranslationsStatic.vaVkupnoPoeni);
                mostPlayedListNames.Add(TranslationsStatic.Poluvreminja);
                mostPlayedListNames.Add(TranslationsStatic.lbQ1Detail);
                mostPlayedListNames.Add(TranslationsStatic.Kombinacii);

            }
            return mostPlayedListNames;
        }

        /// <summary>
        /// Each template carries three TIPIDS, some with 0 in the third slot. ID is not unique: 2
        /// appears on three football entries and on the basketball Kombinacii entry.
        /// </summary>
        public static List<LeagueMostPlayedTemplate> CreateSportMostPlayedPicker(int sportId)
        {
            List<LeagueMostPlayedTemplate> mostPlayedList = new List<LeagueMostPlayedTemplate>();
            mostPlayedList.Add(new LeagueMostPlayedTemplate()
            {
                ID = 0,
                Name = TranslationsStatic.OBThreeWay,
                TIPIDS = new List<int>(){ 1, 2, 10 }
            });

            if (sportId == (int)EnumSport.Football) //Fudbal sportId
            {
                mostPlayedList.Add(new LeagueMostPlayedTemplate()
                {
                    ID = 2,
                    Name = TranslationsStatic.DoubleChance,
                    TIPIDS = new List<int>(){ 83, 85, 0 }
                });

                mostPlayedList.Add(new LeagueMostPlayedTemplate()
                {
                    ID = 3,
                    Name = TranslationsStatic.vaVkupnoGolovi,
                    TIPIDS = new List<int>(){ 70, 74, 89 }
                });

                mostPlayedList.Add(new LeagueMostPlayedTemplate()
                {
                    ID = 2,
                    Name = TranslationsStatic.Oblozuvanje_GG,
                    TIPIDS = new List<int>(){ 112, 113, 0 }
                });

                // Kombinacii has the same name as the basketball entry but carries different
                // TIPIDS there, so the name alone does not decide the TIPIDS.
                mostPlayedList.Add(new LeagueMostPlayedTemplate()
                {
                    ID = 2,
                    Name = TranslationsStatic.Kombinacii,
                    TIPIDS = new List<int>(){ 131, 132, 0 }
                });
            }
            else if (sportId == (int)EnumSport.Basketball) //Kosarka sportId
            {
                mostPlayedList.Add(new LeagueMostPlayedTemplate()
                {
                    ID = 4,
                    Name = TranslationsStatic.Handicaps,
                    TIPIDS = new List<int>(){ 121, 123, 0 }
                });

                mostPlayedList.Add(new LeagueMostPlayedTemplate()
                {
                    ID = 4,
                    Name = TranslationsStatic.vaVkupnoPoeni,
                    TIPIDS = new List<int>(){ 103, 105, 0 }
                });

                mostPlayedList.Add(new LeagueMostPlayedTemplate()
                {
                    ID = 3,
                    Name = TranslationsStatic.Poluvreminja,
                    TIPIDS = new List<int>(){ 93, 94, 95 }
                });

                mostPlayedList.Add(new LeagueMostPlayedTemplate()
                {
                    ID = 3,
                    Name = TranslationsStatic.lbQ1Detail,
                    TIPIDS = new List<int>(){ 704, 705, 706 }
                }); 

                mostPlayedList.Add(new LeagueMostPlayedTemplate()
                {
                    ID = 2,
                    Name = TranslationsStatic.Kombinacii,
                    TIPIDS = new List<int>(){ 455, 457, 0 }
                });

            }
            return mostPlayedList;
        }


    }
}
