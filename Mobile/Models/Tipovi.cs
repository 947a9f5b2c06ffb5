using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Mobile.Models
{
    /// <summary>
    /// One odd button of a match. The JSON names are those of the match-details object DataBroker builds.
    /// Selecting it switches its colours as LiveTipovi does, and the buttons bound to them follow.
    /// </summary>
    public class Tipovi : INotifyPropertyChanged
    {
        private bool _isSelected;

        [JsonProperty("TNC")]
        public int TID { get; set; }
        [JsonProperty("TNP")]
        public string TP { get; set; }
        public int PID { get; set; }
        [JsonProperty("TID")]
        public string IN { get; set; }
        [JsonProperty("KV")]
        public string K { get; set; }
        public decimal? G { get; set; }
        public string Granica { get; set; }
        public int TO { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ButtonColor));
                OnPropertyChanged(nameof(ButtonTextColor));
                OnPropertyChanged(nameof(BorderButtonColor));
            }
        }

        public Color ButtonColor => IsSelected ? App.OddButtonSelected : App.WhiteBG;
        public Color ButtonTextColor => IsSelected ? App.OddButtonSelectedText : App.OddButtonText;
        public Color BorderButtonColor => IsSelected ? App.OddButtonSelectedBorder : App.OddButton;

        /// <summary>The tip's name with its limit in place of "$", as LiveOddMatchDetails shows it.</summary>
        public string TPGDisplay => TP != null && TP.Contains("$") ? TP.Replace("$", G?.ToString(CultureInfo.InvariantCulture)) : TP;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
