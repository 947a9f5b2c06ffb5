/*
 * Bindable pair of host and visitor results for one period. Each setter stores the raw string and
 * raises PropertyChanged, and each getter returns its half of that string split on '-'.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Mobile.LiveModels
{
    public class ResultPeriodHostVisitor : INotifyPropertyChanged
    {
        string _resultHost;
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public string ResultHost
        {
            get {

                if (_resultHost != null)
                {
                    // Returns the part before the first '-', or the whole value when there is
                    // none; "3-2" gives "3".
                    return _resultHost.Split('-')[0];
                }
                return null;
            }
            set 
            {
                _resultHost = value;
                OnPropertyChanged();
            }
        }

        string _resultVisitor;

        public string ResultVisitor
        {
            get
            {
                if (_resultVisitor != null)
                {
                    // Returns null if the stored value has no '-'.
                    var parts = _resultVisitor.Split('-');
                    return parts.Length > 1 ? parts[1] : null;
                }
                return null;
            }
            set
            {
                _resultVisitor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting Period raises no change notification, unlike the two results.
        /// </summary>
        public string Period { get; set; }
    }
}
