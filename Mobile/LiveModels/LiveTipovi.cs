/*
 * Represents one live odd button as a bindable object whose three colors follow IsSelected. The
 * colors are System.Drawing.Color values cast from App's palette. The constructor and the false
 * branch of IsSelected use the same three App entries, so an unselected button looks the same
 * before and after deselection. Each color setter notifies by itself.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Mobile.LiveModels
{
    public class LiveTipovi : INotifyPropertyChanged
    {
        private Color _buttonColor;
        private Color _buttonTextColor;
        private Color _borderButtonColor;

        /// <summary>
        /// Sets the unselected look directly on the fields without notifications, since nothing can
        /// be subscribed while the object is being built.
        /// </summary>
        public LiveTipovi()
        {
            _buttonColor = (Color)App.WhiteBG;
            _buttonTextColor = (Color)App.OddButtonText;
            _borderButtonColor = (Color)App.OddButton;
        }
        public int PID { get; set; }
        public int TID { get; set; }
        public decimal K { get; set; }
        // PID == 1 - hose, 2 - visitor, 10 - draw
        public Color ButtonColor
        {
            get => _buttonColor;
            set
            {
                _buttonColor = value;
                OnPropertyChanged();
            }
        }

        public Color ButtonTextColor
        {
            get => _buttonTextColor;
            set
            {
                _buttonTextColor = value;
                OnPropertyChanged();
            }
        }

        public Color BorderButtonColor
        {
            get => _borderButtonColor;
            set
            {
                _borderButtonColor = value;
                OnPropertyChanged();
            }
        }

        private bool _isSelected { get; set; }
        /// <summary>
        /// Writes all three colors through their setters, which already notify. It then raises
        /// IsSelected and the three color names again, so each color change reaches listeners
        /// twice. Setting true picks the OddButtonSelected, OddButtonSelectedText and
        /// OddButtonSelectedBorder entries.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                if (_isSelected)
                {
                    ButtonColor = (Color)App.OddButtonSelected;
                    ButtonTextColor = (Color)App.OddButtonSelectedText;
                    BorderButtonColor = (Color)App.OddButtonSelectedBorder;
                }
                else
                {
                    ButtonColor = (Color)App.WhiteBG;
                    ButtonTextColor = (Color)App.OddButtonText;
                    BorderButtonColor = (Color)App.OddButton;
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(ButtonTextColor));
                OnPropertyChanged(nameof(ButtonColor));
                OnPropertyChanged(nameof(BorderButtonColor));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the event to a local first, so a handler removed between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
