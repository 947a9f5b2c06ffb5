/*
 * Pairs a header string with an observable collection of LivePair items.
 */
using Mobile.LiveModels;
using System.Collections.ObjectModel;

namespace Mobile.Models
{
    public class LiveParoviWithHeader
    {
        public string Header { get; set; }
        public ObservableCollection<LivePair> Parovi { get; set; }
    }
}
