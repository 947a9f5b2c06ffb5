/*
 * Bindable sport tab for livescore: SID, OpacityIcon and OpacityUnderline raise PropertyChanged on
 * every set, and IsSelected drives the icon opacity, so an icon bound to OpacityIcon is dimmed
 * while its sport is unselected.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Mobile.Models
{
	public class LivescoreSport : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at 0.3, the same dimmed value that deselecting applies, so a new unselected sport
        /// already looks dimmed.
        /// </summary>
        private double _opacityIcon = 0.3;
		/// <summary>
		/// Defaults to 0, so an underline bound to this opacity starts invisible.
		/// </summary>
		private double _opacityUnderline;
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A private auto-property serves as SID's backing store.
        /// </summary>
        private int _SID { get; set; }
        public int SID { 
            get
            {
                return _SID;
            }
            set
            {
                _SID = value;
                OnPropertyChanged("SID");
            }
        }

        public string Name { get; set; }
        public double OpacityIcon
        {
            get
            {
                return _opacityIcon;
            }
            set
            {
                _opacityIcon = value;
                OnPropertyChanged("OpacityIcon");
            }
        }
        public double OpacityUnderline
        {
            get
            {
                return _opacityUnderline;
            }
            set
            {
                _opacityUnderline = value;
                OnPropertyChanged("OpacityUnderline");
                
            }
        }
        private bool _isSelected;

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            // Setting true sets OpacityIcon to 1 and returns before notifying IsSelected. Setting
            // false sets OpacityIcon to 0.30 and then notifies IsSelected. OpacityIcon raises its
            // own notification in both cases.
            set
            {
                _isSelected = value;
                if (_isSelected == true)
                {
                    this.OpacityIcon = 1;
                    return;
                } else
                {
                    this.OpacityIcon = 0.30;
                }
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
