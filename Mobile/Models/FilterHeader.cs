/*
 * Bindable filter header: FilterID, FilterName and the IgriWebIds text are plain properties, while
 * OpacityText and UnderlineColor raise PropertyChanged on each set, so a bound view can restyle
 * the header when either changes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Mobile.Models
{
    public class FilterHeader : INotifyPropertyChanged
    {
        public string IgriWebIds { get; set; }

        public int FilterID { get; set; }
        public string FilterName { get; set; }

        private double _opacityText;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName would fill in the caller's name, but both setters here pass their
        /// property name explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public double OpacityText
        {
            get
            {
                return _opacityText;
            }
            set
            {
                // Notifies even when the new value equals the old one, since the setter does no
                // comparison.
                _opacityText = value;
                OnPropertyChanged("OpacityText");
            }
        }

        /// <summary>
        /// Uses System.Drawing.Color rather than a Xamarin.Forms colour type.
        /// </summary>
        private Color _underlineColor;

        public Color UnderlineColor
        {
            get
            {
                return _underlineColor;
            }
            set
            {
                _underlineColor = value;
                OnPropertyChanged("UnderlineColor");
            }
        }
    }
}
