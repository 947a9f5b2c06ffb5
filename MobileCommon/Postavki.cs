/*
 * Holds settings data. Postavki carries limits and flags, many of them typed as strings.
 * MaxDobivkaPragovi pairs a list of integer ranges with a lookup and an isActive flag.
 * PostavkiSocials holds three link strings.
 */
using MobileCommon.Helpers;
using System;
using System.Collections.Generic;


namespace MobileCommon
{
    public class Postavki
    {
        public string PostavkaMaksIsplata { get; set; }
        public MaxDobivkaPragovi MaxDobivkaPragovi { get; set; }
        public string PostavkaManipulativenTrosok { get; set; }

        public bool LimitiranSingl { get; set; }

        public string DozvolenoSingle { get; set; }
        public string PostavkaMinUplataSingle { get; set; }
        public string PostavkaMinUplataTiket { get; set; }
        public string PostavkaMinUplataKomb { get; set; }

        public string ObjektID { get; set; }
        public bool ImaBonusZaObjekt { get; set; }
        public bool ImaLiveSpecBonus { get; set; }
        public string MaxUplata { get; set; }
        public int MaxKombinacii { get; set; }
        public int ImaSistemVoSistem { get; set; }
        public string useTwoThreeSign { get; set; }
		public decimal LimitPointValue { get; set; }
		public string Valuta {get;set;}

	}

	public class MaxDobivkaPragovi
	{
		/// <summary>
		/// isActive starts false. Ranges stays null until assigned, so ContainsValue throws
		/// NullReferenceException if it is called first.
		/// </summary>
		public MaxDobivkaPragovi()
		{
			this.isActive = false;
		}

		public List<BetO2Range<int>> Ranges { get; set; }
		public bool isActive { get; set; }


		/// <summary>return first Range that contains the value</summary>
		public BetO2Range<int> ContainsValue(int value)
		{
			// Both bounds are inclusive and list order decides overlaps: with ranges 0–100 and
			// 50–200, the value 75 returns the first range. A value outside every range returns
			// null.
			foreach (var r in Ranges)
			{
				if (r.Lower.CompareTo(value) <= 0 && value.CompareTo(r.Upper) <= 0)
				{
					return r;
				}
			}
			return null;
		}

	}


	public class PostavkiSocials
    {
        public string InstagramLink { get; set; }
        public string TwitterLink { get; set; }
        public string FacebookLink { get; set; }
    }
}
