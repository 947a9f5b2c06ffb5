/*
 * Named group of LiveOddMatchDetails for a grouped list: the list itself holds the items and Key
 * holds the group title.
 */
using Mobile.Models;
using Plugin.InputKit.Shared.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Mobile.LiveModels
{
    public class TipoviGroupMatchDetails : List<LiveOddMatchDetails>, INotifyPropertyChanged
    {
        string _name;
        public string Key {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                OnPropertyChanged("Key");
            }
        }

        /// <summary>
        /// The base List constructor copies the items, so later changes to the ObservableCollection
        /// are not seen here, and a null collection throws. Only changes to Key raise
        /// PropertyChanged.
        /// </summary>
        public TipoviGroupMatchDetails(string name,ObservableCollection<LiveOddMatchDetails> tipovi) : base(tipovi)
        {
            Key = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
