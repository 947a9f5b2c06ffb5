/*
 * Holds six short-named string fields as plain auto-properties. It implements
 * INotifyPropertyChanged, yet none of these setters raise the event, so bound views keep the
 * values read when they bound.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Mobile.LiveModels
{
    public class LivePeriodDetails : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string PN { get; set; }
        public string P { get; set; }
        public string C { get; set; }
        public string YC { get; set; }
        public string RC { get; set; }
        public string G  { get; set; }
    }
}
