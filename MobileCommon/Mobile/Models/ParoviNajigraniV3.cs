/*
 * Serves as a bindable row whose plain data fields raise no change events. The sport icon and the
 * nine colour properties raise PropertyChanged when set, so a bound view updates when they change.
 * SportIcon falls back to a file name built from SportId until a value is assigned. The border and
 * text colours of slots K0 to K2 start as the same blue, and their backgrounds start transparent.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Mobile.Models
{
    public class ParoviNajigraniV3 : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check avoids invoking the event when there are no subscribers. Every call in
        /// this class passes an explicit name, so CallerMemberName is not relied on here.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// These auto-properties raise no PropertyChanged, so a bound view does not see later
        /// changes to them.
        /// </summary>
        public int? Sifra { get; set; }
        public int? Total { get; set; }
        public int? ParId { get; set; }
        public int? T1zbir { get; set; }
        public int? T0zbir { get; set; }
        public int? T2zbir { get; set; }
        public int? SportId { get; set; }
        public string LigaNaziv { get; set; }
        public string ParNaziv { get; set; }
        public DateTime? DatumNaIgranje { get; set; }
        public decimal? Tip0 { get; set; }
        public decimal? Tip1 { get; set; }
        public decimal? Tip2 { get; set; }

        /// <summary>
        /// Null here means the icon name is derived from SportId; any assigned value overrides
        /// that.
        /// </summary>
        private string _sportIcon { get; set; }

        /// <summary>
        /// GroupNumber is a plain value and raises no change event.
        /// </summary>
        public int GroupNumber { get; set; }

        public string SportIcon
        {
            get
            {
                // With nothing assigned and SportId 3, this yields "HorizontalMenu_2_3.png". A
                // null SportId prints as an empty string, giving "HorizontalMenu_2_.png".
                // Assigning null again restores the derived name.
                if (_sportIcon != null)
                    return _sportIcon;
                else
                    return "HorizontalMenu_2_" + SportId.ToString() + ".png";
            }
            set
            {
                _sportIcon = value;
                OnPropertyChanged("SportIcon");
            }
        }

        /// <summary>
        /// The underscore colour fields are public, so writing them directly changes the value
        /// without raising PropertyChanged. Only the properties notify.
        /// </summary>
        public Color _K0BorderColor = Color.FromArgb(38, 153, 251);
        public Color K0BorderColor
        {
            get
            {
                return this._K0BorderColor;
            }
            set
            {
                this._K0BorderColor = value;
                OnPropertyChanged("K0BorderColor");
            }
        }
        /// <summary>
        /// All three text colours and all three border colours start as RGB 38, 153, 251.
        /// </summary>
        public Color _K0TextColor = Color.FromArgb(38, 153, 251);
        public Color K0TextColor
        {
            get
            {
                return this._K0TextColor;
            }
            set
            {
                this._K0TextColor = value;
                OnPropertyChanged("K0TextColor");
            }
        }


        public Color _K1TextColor = Color.FromArgb(38, 153, 251);
        public Color K1TextColor
        {
            get
            {
                return this._K1TextColor;
            }
            set
            {
                this._K1TextColor = value;
                OnPropertyChanged("K1TextColor");
            }
        }

        public Color _K2TextColor = Color.FromArgb(38, 153, 251);
        public Color K2TextColor
        {
            get
            {
                return this._K2TextColor;
            }
            set
            {
                this._K2TextColor = value;
                OnPropertyChanged("K2TextColor");
            }
        }

        public Color _K1BorderColor = Color.FromArgb(38, 153, 251);
        public Color K1BorderColor
        {
            get
            {
                return this._K1BorderColor;
            }
            set
            {
                this._K1BorderColor = value;
                OnPropertyChanged("K1BorderColor");
            }
        }

        public Color _K2BorderColor = Color.FromArgb(38, 153, 251);
        public Color K2BorderColor
        {
            get
            {
                return this._K2BorderColor;
            }
            set
            {
                this._K2BorderColor = value;
                OnPropertyChanged("K2BorderColor");
            }
        }

        /// <summary>
        /// The three background colours start transparent rather than blue.
        /// </summary>
        public Color _K0BackgroundColor = Color.Transparent;
        public Color K0BackgroundColor
        {
            get
            {
                return this._K0BackgroundColor;
            }
            set
            {
                this._K0BackgroundColor = value;
                OnPropertyChanged("K0BackgroundColor");
            }
        }
        public Color _K1BackgroundColor = Color.Transparent;
        public Color K1BackgroundColor
        {
            get
            {
                return this._K1BackgroundColor;
            }
            set
            {
                this._K1BackgroundColor = value;
                OnPropertyChanged("K1BackgroundColor");
            }
        }
        public Color _K2BackgroundColor = Color.Transparent;
        public Color K2BackgroundColor
        {
            get
            {
                return this._K2BackgroundColor;
            }
            set
            {
                this._K2BackgroundColor = value;
                OnPropertyChanged("K2BackgroundColor");
            }
        }

    }
}
