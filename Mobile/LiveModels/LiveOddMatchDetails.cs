/*
 * Models one live betting odd on a match details screen as a bindable object. Most setters store
 * the value and then raise PropertyChanged under their own name through the CallerMemberName
 * helper. IsSelected switches SelectedBackgroundColor between two App colors. TPGDisplay builds a
 * display name from TipNaziv and Granica on each read. The constructor sets the starting
 * background, so an unselected odd shows the same color that the IsSelected false branch would
 * set.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Xamarin.Forms;

namespace Mobile.LiveModels
{
    public partial class LiveOddMatchDetails : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with the white background so the color matches IsSelected being false, its
        /// default, before any selection is set.
        /// </summary>
        public LiveOddMatchDetails()
        {
            _selectedBackgroundColor = App.WhiteBG;
        }

        private Color _selectedBackgroundColor;
        private Color _taxtColorCoefficcient;
        private string _percentCell;
        public string PercentCell
        {
            get => _percentCell;
            set
            {
                _percentCell = value;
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

        private int igraWebId;
        public int IgraWebId
        {
            get => igraWebId;
            set
            {
                igraWebId = value;
                OnPropertyChanged();
            }
        }

        private string igraWebNaziv;
        public string IgraWebNaziv
        {
            get => igraWebNaziv;
            set
            {
                igraWebNaziv = value;
                OnPropertyChanged();
            }
        }

        private string oddStatus;
        public string OddStatus
        {
            get => oddStatus;
            set
            {
                oddStatus = value;
                OnPropertyChanged();
            }
        }

        private decimal granica;
        public decimal Granica
        {
            get => granica;
            set
            {
                granica = value;
                OnPropertyChanged();
            }
        }

        private int tipId;
        public int TipId
        {
            get => tipId;
            set
            {
                tipId = value;
                OnPropertyChanged();
            }
        }

        private string tipNaziv;
        public string TipNaziv
        {
            get => tipNaziv;
            set
            {
                tipNaziv = value;
                OnPropertyChanged();
            }
        }

        private decimal kvota;
        public decimal Kvota
        {
            get => kvota;
            set
            {
                kvota = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Plain auto-property: unlike its neighbours its setter raises no change notification, so
        /// bound views do not see later updates to it.
        /// </summary>
        public int KvotaString { get; set; }

        private int igraWebOrderNumber;
        public int IgraWebOrderNumber
        {
            get => igraWebOrderNumber;
            set
            {
                igraWebOrderNumber = value;
                OnPropertyChanged();
            }
        }

        private int igraWebGrupId;
        public int IgraWebGrupaId
        {
            get => igraWebGrupId;
            set
            {
                igraWebGrupId = value;
                OnPropertyChanged();
            }
        }

        private int tipOrderNumber;
        public int TipOrderNumber
        {
            get => tipOrderNumber;
            set
            {
                tipOrderNumber = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Computed on every read. A "$" placeholder in TipNaziv is replaced by Granica formatted
        /// with the current culture: TipNaziv "Over $" with Granica 2.5 reads "Over 2.5", or "Over
        /// 2,5" under a comma culture. TipNaziv must be set before this is read, since Contains on
        /// a null string throws.
        /// </summary>
        public string TPGDisplay
        {
            get
            {
                if (TipNaziv.Contains("$"))
                {
                    return TipNaziv.Replace("$", Granica.ToString());
                }
                return TipNaziv;
            }
        }

        /// <summary>
        /// The setter notifies on its own. IsSelected writes through it, so selecting an odd raises
        /// a SelectedBackgroundColor notification before the IsSelected one.
        /// </summary>
        public Color SelectedBackgroundColor
        {
            get => _selectedBackgroundColor;
            set
            {
                _selectedBackgroundColor = value;
                OnPropertyChanged();
            }
        }

        private bool isSelected;
        /// <summary>
        /// Picks the background from App: OddButtonSelected when true, WhiteBG when false. The
        /// color is written through the SelectedBackgroundColor property so both names are
        /// notified. Setting the same value again still raises both events.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                if (isSelected)
                {
                    SelectedBackgroundColor = App.OddButtonSelected;
                }
                else
                {
                    SelectedBackgroundColor = App.WhiteBG;
                }
                OnPropertyChanged();
            }
        }

        public Color TaxtColorCoefficcient
        {
            get => _taxtColorCoefficcient;
            set
            {
                _taxtColorCoefficcient = value;
                OnPropertyChanged();
            }
        }

        private string igraWebIdGranica;
        public string IgraWebIdGranica
        {
            get => igraWebIdGranica;
            set
            {
                igraWebIdGranica = value;
                OnPropertyChanged();
            }
        }

        private string tipIgraGranica;
        public string TipIgraGranica
        {
            get => tipIgraGranica;
            set
            {
                tipIgraGranica = value;
                OnPropertyChanged();
            }
        }

        private DateTime lastChange;

        /// <summary>
        /// Stores whatever time the caller sets; nothing in this class compares it or updates it by
        /// itself.
        /// </summary>
        public DateTime LastChange
        {
            get { return lastChange; }
            set
            {
                lastChange = value;
                OnPropertyChanged();
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Shared by every notifying setter. CallerMemberName fills in the calling property's name,
        /// and the null-conditional call does nothing while no view is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
