/*
 * Renames labels in live match-detail headers so the generic wording fits the sport shown, for
 * example replacing the points label with goals for football, handball and ice hockey.
 * ChangeFilterNamesForAnySport overwrites values of a filter dictionary in place and matches whole
 * values exactly. ChangeIgraNazivForAnySport rewrites substrings inside a single game name and
 * returns the result. Both read every label from TranslationsStatic at call time, and both hand
 * back their input unchanged for sports they do not handle.
 */
using Mobile.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.ComponentModel;
using Xamarin.Forms;

namespace Mobile.Helpers
{
    public class HeaderFiltersMatchDetailAdjust
    {
        public static System.ComponentModel.TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));

        //Adjusting dictionary filters for live match detail
        //Changing Goals with Points for basketball
        public static Dictionary<int,string> ChangeFilterNamesForAnySport(int sportId, Dictionary<int, string> dh)
        {
            // Mutates and returns the same dictionary instance. Each rule finds the first key
            // whose value exactly equals a source label, case-sensitively, and overwrites only
            // that entry, so a label stored under two keys is renamed once. sportPointsORG is
            // compared as stored, while HTMobileGroup and Teams are compared upper-cased, so those
            // values match only in upper case.
            if (sportId == (int)EnumSport.Football || sportId == (int)EnumSport.Handball || sportId == (int)EnumSport.IceHockey) //Fudbal.H,(IH) Hokej
            {
                int key;

                if (dh.ContainsValue(TranslationsStatic.sportPointsORG))
                {
                    // ContainsValue guards this lookup, so FirstOrDefault never falls back to its
                    // default key of 0 here.
                    key = dh.FirstOrDefault(x => x.Value == TranslationsStatic.sportPointsORG).Key;
                    dh[key] = TranslationsStatic.Goals;
                }
                // Ice hockey also renames the upper-case HTMobileGroup label to RZ_Thirds, after
                // the points rename above.
                if (sportId == (int)EnumSport.IceHockey && (dh.ContainsValue(TranslationsStatic.HTMobileGroup.ToUpper())))
                {
                    int key2 = dh.FirstOrDefault(x => x.Value == TranslationsStatic.HTMobileGroup.ToUpper()).Key;
                    dh[key2] = TranslationsStatic.RZ_Thirds;
                }
            }
            else if (sportId == (int)EnumSport.Tennis) // Tenis
            {
                if(dh.ContainsValue(TranslationsStatic.sportPointsORG))
                {
                    int key = dh.FirstOrDefault(x => x.Value == TranslationsStatic.sportPointsORG).Key;
                    dh[key] = TranslationsStatic.GamesPoints;
                }
                // Tennis, volleyball and table tennis all turn this label into PrvSet; only tennis
                // and table tennis rename Teams to Players.
                if (dh.ContainsValue(TranslationsStatic.HTMobileGroup.ToUpper()))
                {
                    int key = dh.FirstOrDefault(x => x.Value == TranslationsStatic.HTMobileGroup.ToUpper()).Key;
                    dh[key] = TranslationsStatic.PrvSet;
                }
                if (dh.ContainsValue(TranslationsStatic.Teams.ToUpper()))
                {
                    int key = dh.FirstOrDefault(x => x.Value == TranslationsStatic.Teams.ToUpper()).Key;
                    dh[key] = TranslationsStatic.Players;
                }
            }
            else if (sportId == (int)EnumSport.Volleyball || sportId == (int)EnumSport.TableTennis) // Odbojka
            {
                if (dh.ContainsValue(TranslationsStatic.sportPointsORG))
                {
                    int key = dh.FirstOrDefault(x => x.Value == TranslationsStatic.sportPointsORG).Key;
                    dh[key] = TranslationsStatic.SetsPoints;
                }
                if (dh.ContainsValue(TranslationsStatic.HTMobileGroup.ToUpper()))
                {
                    int key = dh.FirstOrDefault(x => x.Value == TranslationsStatic.HTMobileGroup.ToUpper()).Key;
                    dh[key] = TranslationsStatic.PrvSet;
                }
                if (sportId == (int)EnumSport.TableTennis && dh.ContainsValue(TranslationsStatic.Teams.ToUpper()))
                {
                    int key = dh.FirstOrDefault(x => x.Value == TranslationsStatic.Teams.ToUpper()).Key;
                    dh[key] = TranslationsStatic.Players;
                }
            }
            else if (sportId == (int)EnumSport.Baseball) // Beibol
            {
                // 'Poluvreme' -> 'Ining'
                if (dh.ContainsValue(TranslationsStatic.HTMobileGroup.ToUpper()))
                {
                    int key = dh.FirstOrDefault(x => x.Value == TranslationsStatic.HTMobileGroup.ToUpper()).Key;
                    // The replacement is upper-cased to match the upper-case form it replaces.
                    dh[key] = TranslationsStatic.PrvIning.ToUpper();
                }
            }
            else if(sportId == (int)EnumSport.Basketball)
            {
                if (dh.ContainsValue(TranslationsStatic.sportPointsORG))
                {
                    int key = dh.FirstOrDefault(x => x.Value == TranslationsStatic.sportPointsORG).Key;
                    dh[key] = TranslationsStatic.MTPoeni;
                }
            }

            return dh;
        }

        /// <summary>
        /// Each branch detects a source label with an upper-cased Contains test and then
        /// substitutes every occurrence with Regex.Replace, ignoring case. The translation text is
        /// used as the regex pattern, so characters such as '.', '(' or '+' in it act as regex
        /// syntax rather than literal text. The first branch that matches returns; if none does,
        /// the name comes back unchanged.
        /// </summary>
        public static string ChangeIgraNazivForAnySport(int sportId, string igraNaziv)
        {
            if (sportId == (int)EnumSport.Football || sportId == (int)EnumSport.Handball || sportId == (int)EnumSport.IceHockey) //Fudbal.H,(IH) Hokej
            {
                var columnFirstMatch = igraNaziv.ToUpper();
                var goals = TranslationsStatic.sportPointsORG.ToUpper();
                if (columnFirstMatch.Contains(goals))
                {
                    return Regex.Replace(igraNaziv, goals, TranslationsStatic.Goals, RegexOptions.IgnoreCase);
                }
                else if(sportId == (int)EnumSport.IceHockey && igraNaziv.Contains(TranslationsStatic.Poluvreminja))
                {
                    // The halves test just above is case-sensitive, unlike the other tests. When
                    // the name holds the first-half label, that label becomes PrvaTretina;
                    // otherwise the halves label itself is replaced.
                    var firstHalf = TranslationsStatic.PrvoPoluvreme.ToUpper();
                    if (igraNaziv.ToUpper().Contains(firstHalf))
                    {
                        return Regex.Replace(igraNaziv, firstHalf, TranslationsStatic.PrvaTretina, RegexOptions.IgnoreCase);
                    }
                    else
                    {
                        var halves = TranslationsStatic.Poluvreminja;
                        return Regex.Replace(igraNaziv, halves, TranslationsStatic.PrvaTretina, RegexOptions.IgnoreCase);
                    }
                }
            }
            else if (sportId == (int)EnumSport.Basketball)
            {
                // Goals is checked before the points label, so a name containing both has only the
                // goals text replaced.
                var goals = TranslationsStatic.Goals.ToUpper();
                var points = TranslationsStatic.sportPointsORG.ToUpper();
                if (igraNaziv.ToUpper().Contains(goals))
                {
                    return Regex.Replace(igraNaziv, goals, TranslationsStatic.MTPoeni, RegexOptions.IgnoreCase);
                }
                else if(igraNaziv.ToUpper().Contains(points))
                {
                    return Regex.Replace(igraNaziv, points, TranslationsStatic.MTPoeni, RegexOptions.IgnoreCase);
                }
            }
            else if (sportId == (int)EnumSport.Baseball) // Beibol
            {
                // The halves labels take priority over goals, so each call rewrites only one kind
                // of label.
                if (igraNaziv.ToUpper().Contains(TranslationsStatic.Poluvreminja.ToUpper()))
                {
                    var firstHalf = TranslationsStatic.PrvoPoluvreme.ToUpper();
                    if (igraNaziv.ToUpper().Contains(firstHalf))
                    {
                        return Regex.Replace(igraNaziv, firstHalf, TranslationsStatic.PrvIning, RegexOptions.IgnoreCase);
                    }
                    else
                    {
                        var halves = TranslationsStatic.Poluvreminja;
                        return Regex.Replace(igraNaziv, halves, TranslationsStatic.PrvIning, RegexOptions.IgnoreCase);
                    }
                }
                else if(igraNaziv.ToUpper().Contains(TranslationsStatic.Goals.ToUpper()))
                {
                    var goals = TranslationsStatic.Goals.ToUpper();
                    
                    return Regex.Replace(igraNaziv, goals, TranslationsStatic.MTPoeni, RegexOptions.IgnoreCase);
                }
            }
            else if (sportId == (int)EnumSport.Volleyball || sportId == (int)EnumSport.Tennis) // Odbojka and Tennis
            {
                // Volleyball names with the points label get two passes: points become MTPoeni,
                // and then any halves label in the result becomes PrvSet. A name containing both
                // labels therefore comes back with both swapped.
                if (sportId == (int)EnumSport.Volleyball && igraNaziv.ToUpper().Contains(TranslationsStatic.sportPointsORG.ToUpper()))
                {
                    var goals = TranslationsStatic.sportPointsORG.ToUpper();
                    var res = Regex.Replace(igraNaziv, goals, TranslationsStatic.MTPoeni, RegexOptions.IgnoreCase);
                    if(res.ToUpper().Contains(TranslationsStatic.Poluvreminja.ToUpper()))
                    {
                        return Regex.Replace(res, TranslationsStatic.Poluvreminja.ToUpper(), TranslationsStatic.PrvSet, RegexOptions.IgnoreCase);
                    }
                    return res;
                }
                
                // Tennis names, and volleyball names without the points label, end here. If
                // neither the first-half nor the halves label is present, Regex.Replace finds no
                // match and returns the name as it is.
                var halves = TranslationsStatic.PrvoPoluvreme.ToUpper();
                if (igraNaziv.ToUpper().Contains(halves))
                {
                    return Regex.Replace(igraNaziv, halves, TranslationsStatic.PrvSet, RegexOptions.IgnoreCase);
                }
                else
                {
                    halves = TranslationsStatic.Poluvreminja;
                    return Regex.Replace(igraNaziv, halves, TranslationsStatic.PrvSet, RegexOptions.IgnoreCase);
                }
            }
            return igraNaziv;
        }
    }
}
