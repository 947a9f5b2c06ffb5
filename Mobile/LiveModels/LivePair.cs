/*
 * Holds one live match row as plain data: names, three coefficients kept as display strings plus
 * decimal New and Old copies, the running score fields, timestamps and a list of LiveTipovi. None
 * of its setters raise change notifications, so views see updates only when an item is replaced or
 * rebound. IsActive and the ParTipID strings are computed on each read from TimeStampReceived and
 * ParId.
 */
using System;
using System.Collections.Generic;

namespace Mobile.LiveModels
{

    public class LivePair
    {
        public string ParNaziv { get; set; }
        public int Sifra { get; set; }
        public string LigaNaziv { get; set; }
        public string Host { get; set; }
        public string Visitor { get; set; }
        public Xamarin.Forms.Color CoefficcientOneTextColor { get; set; }
        public Xamarin.Forms.Color CoefficcientTwoTextColor { get; set; }
        public Xamarin.Forms.Color CoefficcientThreeTextColor { get; set; }
        /// <summary>
        /// The coefficient properties wrap private fields but add nothing beyond a plain
        /// auto-property. The string, New and Old values are set independently, and nothing here
        /// keeps them in step.
        /// </summary>
        private string _coefficientOne;
        public string CoefficientOne { get => _coefficientOne;
            set {
                _coefficientOne = value;
            }
        }

        private string _coefficientTwo;
        public string CoefficientTwo
        {
            get => _coefficientTwo;
            set
            {
                _coefficientTwo = value;
            }
        }

        private string _coefficientThree;
        public string CoefficientThree
        {
            get => _coefficientThree;
            set
            {
                _coefficientThree = value;
            }
        }

        private decimal _coefficientOneNew;
        public decimal CoefficientOneNew
        {
            get => _coefficientOneNew;
            set
            {
                _coefficientOneNew = value;
            }
        }

        private decimal _coefficientTwoNew;
        public decimal CoefficientTwoNew
        {
            get => _coefficientTwoNew;
            set
            {
                _coefficientTwoNew = value;
            }
        }

        private decimal _coefficientThreeNew;
        public decimal CoefficientThreeNew
        {
            get => _coefficientThreeNew;
            set
            {
                _coefficientThreeNew = value;
            }
        }

        public decimal CoefficientOneOld { get; set; }
        public decimal CoefficientTwoOld { get; set; }
        public decimal CoefficientThreeOld { get; set; }
        public DateTime PocetokDate { get; set; }
        public int SportId { get; set; }
        public string ResultPointHost { get; set; }
        public string ResultPointVisitor { get; set; }
        public string ResultGameHost { get; set; }
        public string ResultGameVisitor { get; set; }
        public string ResultSetHost { get; set; }
        public string ResultSetVisitor { get; set; }
        public string ActualPeriod { get; set; }
        public string ActualMinuteOfPlay { get; set; }
        public int RedCardsHost { get; set; }
        public int RedCardsVisitor { get; set; }
        public DateTime TimeStampReceived { get; set; }
        public string HostServeIcon { get; set; }
        public string VisitorServeIcon { get; set; }
        public bool IsTiebreak { get; set; }
        public bool IsFinished { get; set; }
        /// <summary>
        /// Decided on every read against the local clock, so the same object turns false without
        /// any write. A finished match drops out 5 minutes after TimeStampReceived and any match
        /// after 12. If a match was received at 10:00, a finished one reads false from just after
        /// 10:05 and an unfinished one from just after 10:12. The setter discards its value.
        /// </summary>
        public bool IsActive
        {
            get
            {
                if (TimeStampReceived.AddMinutes(5) < DateTime.Now && IsFinished)
                {
                    return false;
                }
                else if (TimeStampReceived.AddMinutes(12) < DateTime.Now)
                {
                    // delay
                    return false;
                }
                return true;
            }
            set { }
        }
        public int ParId { get; set; }
        public int StatusOdd { get; set; }
        public List<LiveTipovi> Tipovi { get; set; }

        /// <summary>
        /// Builds keys of the form "ParId,PID". ParId 57 gives "57,1", "57,2" and "57,10", matching
        /// the three PID values noted in LiveTipovi.
        /// </summary>
        public string ParTipID1 => ParId.ToString() + ",1";
        public string ParTipID2 => ParId.ToString() + ",2";
        public string ParTipID10 => ParId.ToString() + ",10";

    }

}
