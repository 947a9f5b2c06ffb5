/*
 * Live match row for binding: team names, results, halftime, red-card and per-period scores, three
 * odds and timing data. Only ActualStatisInfo raises PropertyChanged, and the other properties
 * change silently. IsActive is recomputed on each read from TimeOfChange, ActualStatisInfo, SID
 * and the current local time, so nothing notifies a view when it flips as time passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace Mobile.Models
{
    public class LivescorePair : INotifyPropertyChanged
    {
        private string _actualStatisInfo;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public int PID { get; set; }
        public int SID { get; set; }
        public int SI { get; set; }
        public DateTime PocetokFH { get; set; }
        public DateTime PocetokSH { get; set; }
        public int LID { get; set; }
        public string Host { get; set; }
        public string Visitor { get; set; }
        public string LeagueName { get; set; }
        public bool HHT { get; set; }
        public double? Kvota1 { get; set; }
        public double? KvotaX { get; set; }
        public double? Kvota2 { get; set; }
        public string HostResult { get; set; }
        public string VisitorResult { get; set; }
        public string HostHalftime { get; set; }
        public string VisitorHalftime { get; set; }
        public string HostRedCard { get; set; }
        public string VisitorRedCard { get; set; }
        /// <summary>
        /// HostAllPeriods and VisitorAllPeriods stay null until assigned, and the five per-period
        /// strings on each side are kept separately from them.
        /// </summary>
        public List<string> HostAllPeriods { get; set; }
        public List<string> VisitorAllPeriods { get; set; }
        public string HostFirstPeriod { get; set; }
        public string HostSecondPeriod { get; set; }
        public string HostThirdPeriod { get; set; }
        public string HostFourthPeriod { get; set; }
        public string HostFifthPeriod { get; set; }
        public string VisitorFirstPeriod { get; set; }
        public string VisitorSecondPeriod { get; set; }
        public string VisitorThirdPeriod { get; set; }
        public string VisitorFourthPeriod { get; set; }
        public string VisitorFifthPeriod { get; set; }
        public string ActualStatisInfo {
            get
            {
                return _actualStatisInfo;
            }
            set
            {
                _actualStatisInfo = value;
                OnPropertyChanged("ActualStatisInfo");
            }
        }
        public string ActualCoefficcientOfWinOrSifra { get; set; }
        public DateTime BegginingTime { get; set; }
        public DateTime TimeOfChange { get; set; }
        /// <summary>
        /// A row is inactive if ActualStatisInfo is "FT" and more than five minutes have passed
        /// since TimeOfChange, or if more than 35 minutes have passed and SID is not 0, 7, 8 or 22.
        /// With TimeOfChange 12:00 and now 12:10, "FT" gives false, while any other status with SID
        /// 1 gives true until 12:35.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // DateTime.Now is local time, so TimeOfChange must be local too for both windows
                // to measure correctly. An unset TimeOfChange is DateTime.MinValue and always
                // counts as long past.
                if(this.TimeOfChange.AddMinutes(5) < DateTime.Now && this.ActualStatisInfo=="FT")
                {
                    return false;
                } else if (this.TimeOfChange.AddMinutes(35) < DateTime.Now && SID != 0 && SID!=7 && SID!=8 && SID !=22)
                {
                    return false;
                }
                return true;
            }
            // Assigned values are ignored, and IsActive is always computed.
            set
            {

            }
        }
        
    }
}
