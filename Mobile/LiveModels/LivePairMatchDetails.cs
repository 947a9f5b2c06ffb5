/*
 * Holds the live details of one match for a details screen as a bindable object. The score-style
 * setters take a "host-visitor" string, split it on '-' into separate host and visitor properties,
 * then raise PropertyChanged for all three names so views can bind to the halves. The serve flags
 * pick an icon by SportShort, StatusName drives MatchStatus, and IsBettingStatusOpen drives
 * IsLockedVisible, each through the dependent property's own setter. Host and Visitor are split
 * from ParNaziv on every read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Mobile.LiveModels
{
    public class LivePairMatchDetails : INotifyPropertyChanged
    {
        private string parNaziv;
        public string ParNaziv
        {
            get => parNaziv;
            set
            {
                parNaziv = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Plain property with no notification. HostServe and VisitorServe read it only at the
        /// moment they are set, so it must be assigned before them or the "T" icon is not chosen.
        /// </summary>
        public string SportShort { get; set; }
        /// <summary>
        /// Host and Visitor split ParNaziv on ':' and trim leading spaces only. "Alpha : Beta"
        /// gives Host "Alpha " with its trailing space and Visitor "Beta". A null ParNaziv yields
        /// null, while a ParNaziv without ':' makes Visitor throw IndexOutOfRangeException. Neither
        /// is notified when ParNaziv changes.
        /// </summary>
        public string Host => ParNaziv?.Split(':')[0].TrimStart();
        public string Visitor => ParNaziv?.Split(':')[1].TrimStart();

        private string _corners;
        public string CornersHost { get; set; }
        public string CornersVisitor { get; set; }
        /// <summary>
        /// The halves are set only when the value is not null, so setting null keeps the previous
        /// CornersHost and CornersVisitor yet still notifies all three names. "7-2" gives "7" and
        /// "2". A value with no '-' throws IndexOutOfRangeException on index 1, and any text after
        /// a second '-' is dropped. The same rules hold for the cards, result, first half, set and
        /// point setters below.
        /// </summary>
        public string Corners
        {
            get => _corners;
            set
            {
                _corners = value;
                if (_corners != null)
                {
                    CornersHost = _corners.Split('-')[0];
                    CornersVisitor = _corners.Split('-')[1];
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(CornersHost));
                OnPropertyChanged(nameof(CornersVisitor));
            }
        }

        private string _actualMinuteOfPlay;
        public string ActualMinuteOfPlay
        {
            get => _actualMinuteOfPlay;
            set
            {
                _actualMinuteOfPlay = value;
                OnPropertyChanged();
            }
        }

        private string _actualPeriod;
        public string ActualPeriod
        {
            get => _actualPeriod;
            set
            {
                _actualPeriod = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// AllPeriodsResult and the two AllPeriodsArray strings are plain properties with no change
        /// notification.
        /// </summary>
        public Dictionary<int, string> AllPeriodsResult { get; set; }

        private ObservableCollection<ResultPeriodHostVisitor> _resultsByPeriod;

        /// <summary>
        /// Raises the two dotted names before its own; only the plain ResultsByPeriod name matches
        /// a property of this class. Adding or removing items inside the collection is reported by
        /// the ObservableCollection itself, not here.
        /// </summary>
        public ObservableCollection<ResultPeriodHostVisitor> ResultsByPeriod
        {
            get => _resultsByPeriod;
            set
            {
                _resultsByPeriod = value;
                OnPropertyChanged("ResultsByPeriod.ResultHost");
                OnPropertyChanged("ResultsByPeriod.ResultVisitor");
                OnPropertyChanged();
            }
        }

        public string AllPeriodsArrayHost { get; set; }
        public string AllPeriodsArrayVisitor { get; set; }

        private string _yellowCards;
        public string YellowCardstHost { get; set; }
        public string YellowCardstVisitor { get; set; }
        /// <summary>
        /// Split into YellowCardstHost and YellowCardstVisitor: "1-3" gives "1" and "3", and null
        /// keeps the old halves.
        /// </summary>
        public string YellowCards
        {
            get => _yellowCards;
            set
            {
                _yellowCards = value;
                if (_yellowCards != null)
                {
                    YellowCardstHost = _yellowCards.Split('-')[0];
                    YellowCardstVisitor = _yellowCards.Split('-')[1];
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(YellowCardstHost));
                OnPropertyChanged(nameof(YellowCardstVisitor));
            }
        }

        private string _redCards;
        public string RedCardstHost { get; set; }
        public string RedCardstVisitor { get; set; }
        /// <summary>
        /// Same split for red cards: "0-1" sets RedCardstHost to "0" and RedCardstVisitor to "1".
        /// </summary>
        public string RedCards
        {
            get => _redCards;
            set
            {
                _redCards = value;
                if (_redCards != null)
                {
                    RedCardstHost = _redCards.Split('-')[0];
                    RedCardstVisitor = _redCards.Split('-')[1];
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(RedCardstHost));
                OnPropertyChanged(nameof(RedCardstVisitor));
            }
        }

        private string _resultGameOrGoal;
        public string GameResultHost { get; set; }
        public string GameResultVisitor { get; set; }
        /// <summary>
        /// Feeds GameResultHost and GameResultVisitor: "2-1" gives "2" and "1".
        /// </summary>
        public string ResultGameOrGoal
        {
            get => _resultGameOrGoal;
            set
            {
                _resultGameOrGoal = value;
                if (_resultGameOrGoal != null)
                {
                    GameResultHost = _resultGameOrGoal.Split('-')[0];
                    GameResultVisitor = _resultGameOrGoal.Split('-')[1];
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(GameResultHost));
                OnPropertyChanged(nameof(GameResultVisitor));
            }
        }

        private string _firstHalfResult;
        public string FirstHalfHost { get; set; }
        public string FirstHalfVisitor { get; set; }
        /// <summary>
        /// Feeds FirstHalfHost and FirstHalfVisitor from a value such as "1-0".
        /// </summary>
        public string FirstHalfResult
        {
            get => _firstHalfResult;
            set
            {
                _firstHalfResult = value;
                if (_firstHalfResult != null)
                {
                    FirstHalfHost = _firstHalfResult.Split('-')[0];
                    FirstHalfVisitor = _firstHalfResult.Split('-')[1];
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(FirstHalfHost));
                OnPropertyChanged(nameof(FirstHalfVisitor));
            }
        }

        private string _setResult;
        public string SetResultHost { get; set; }
        public string SetResultVisitor { get; set; }
        /// <summary>
        /// Feeds SetResultHost and SetResultVisitor: "2-1" gives "2" and "1".
        /// </summary>
        public string SetResult
        {
            get => _setResult;
            set
            {
                _setResult = value;
                if (_setResult != null)
                {
                    SetResultHost = _setResult.Split('-')[0];
                    SetResultVisitor = _setResult.Split('-')[1];
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(SetResultHost));
                OnPropertyChanged(nameof(SetResultVisitor));
            }
        }

        private string _pointResult;
        public string PointResultHost { get; set; }
        public string PointResultVisitor { get; set; }
        /// <summary>
        /// Feeds PointResultHost and PointResultVisitor: a value like "30-15" gives "30" and "15".
        /// </summary>
        public string PointResult
        {
            get => _pointResult;
            set
            {
                _pointResult = value;
                if (_pointResult != null)
                {
                    PointResultHost = _pointResult.Split('-')[0];
                    PointResultVisitor = _pointResult.Split('-')[1];
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(PointResultHost));
                OnPropertyChanged(nameof(PointResultVisitor));
            }
        }
        private string _hostServeIcon;
        public string HostServeIcon
        {
            get => _hostServeIcon;
            set
            {
                _hostServeIcon = value;
                OnPropertyChanged();
            }
        }

        private string _visitorServeIcon;
        public string VisitorServeIcon
        {
            get => _visitorServeIcon;
            set
            {
                _visitorServeIcon = value;
                OnPropertyChanged();
            }
        }

        private bool _hostServe;
        /// <summary>
        /// Writes HostServeIcon through its setter, so both names are notified. The icon is
        /// "tennis_ball.webp" when SportShort is exactly "T", "volleyball_ball.png" for any other
        /// SportShort including null, and null when the flag is false. HostServe and VisitorServe
        /// are independent, so setting one side does not clear the other.
        /// </summary>
        public bool HostServe
        {
            get => _hostServe;
            set
            {
                _hostServe = value;
                if (_hostServe)
                {
                    if (SportShort == "T")
                        this.HostServeIcon = "tennis_ball.webp";
                    else
                        this.HostServeIcon = "volleyball_ball.png";
                }
                else
                {
                    this.HostServeIcon = null;
                }
                OnPropertyChanged();
            }
        }
        private bool _visitorServe;
        /// <summary>
        /// Mirrors HostServe for the visitor side, with the same need for SportShort to be set
        /// beforehand.
        /// </summary>
        public bool VisitorServe
        {
            get => _visitorServe;
            set
            {
                _visitorServe = value;
                if (_visitorServe)
                {
                    if (SportShort == "T")
                        this.VisitorServeIcon = "tennis_ball.webp";
                    else
                        this.VisitorServeIcon = "volleyball_ball.png";
                }
                else
                {
                    this.VisitorServeIcon = null;
                }
                OnPropertyChanged();
            }
        }

        private bool isLockedVisible;

        public bool IsLockedVisible
        {
            get => isLockedVisible;
            set
            {
                isLockedVisible = value;
                OnPropertyChanged();
            }
        }

        private bool isBettingStatusOpen;
        /// <summary>
        /// IsLockedVisible always becomes the opposite of this flag. Its setter already notifies,
        /// so IsLockedVisible is announced twice, then IsBettingStatusOpen once.
        /// </summary>
        public bool IsBettingStatusOpen
        {
            get => isBettingStatusOpen;
            set
            {
                isBettingStatusOpen = value;
                IsLockedVisible = !isBettingStatusOpen;
                OnPropertyChanged(nameof(IsLockedVisible)); OnPropertyChanged();
            }
        }

        private bool matchStatus;

        public bool MatchStatus
        {
            get => matchStatus;
            set
            {
                matchStatus = value;
                OnPropertyChanged();
            }
        }

        private string statusName;

        /// <summary>
        /// MatchStatus is true only for the exact, case-sensitive text "Locked"; "locked", null or
        /// any other name sets it false. MatchStatus is notified through its own setter before
        /// StatusName is.
        /// </summary>
        public string StatusName
        {
            get => statusName;
            set
            {
                statusName = value;
                if (statusName == "Locked")
                {
                    MatchStatus = true;
                }
                else
                {
                    MatchStatus = false;
                }
                OnPropertyChanged();
            }
        }

        private int sifra;
        public int Sifra
        {
            get => sifra;
            set
            {
                sifra = value;
                OnPropertyChanged();
            }
        }
        private int parId;

        public int ParId
        {
            get => parId;
            set
            {
                parId = value;
                OnPropertyChanged();
            }
        }
        private string ligaNaziv;
        public string LigaNaziv
        {
            get => ligaNaziv;
            set
            {
                ligaNaziv = value;
                OnPropertyChanged();
            }
        }
        public DateTime DatumNaPocetok { get; set; }

        private ObservableCollection<LiveOddMatchDetails> odds;

        /// <summary>
        /// Replacing the collection notifies Odds; each LiveOddMatchDetails inside raises its own
        /// changes.
        /// </summary>
        public ObservableCollection<LiveOddMatchDetails> Odds
        {
            get { return odds; }
            set
            {
                odds = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The default target of every notifying setter here. CallerMemberName supplies the
        /// property name when none is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the same event as OnPropertyChanged, but its default name is an empty string
        /// instead of null.
        /// </summary>
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
