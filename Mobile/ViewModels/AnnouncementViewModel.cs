/*
 * Holds the state of the withdrawal announcement form: an amount and a password raised through
 * SetProperty, plus a fixed list of cities offered for selection, sorted by name when the view
 * model is built.
 */
using Mobile.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    public class AnnouncementViewModel : BaseViewModel
    {
        private decimal amount;
        private string password;
        public decimal Amount
        {
            get => amount;
            set => SetProperty(ref amount, value);
        }

        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        public List<City> CitiesLists { get; set; }

        public AnnouncementViewModel()
        {
            Title = "WITHDRAVAL ANNOUNCEMENT";

            // Sorted by Value, so Key order is not display order; for example "Novi Sad" (Key 5)
            // is listed before "Prokuplje" (Key 4).
            CitiesLists = GetCities().OrderBy(city => city.Value).ToList();
        }
        
        public List<City> GetCities()
        {
            return new List<City>()
            {
                new City{ Key = 1, Value = "Arilje"},
                new City{ Key = 2, Value = "Beograd"},
                new City{ Key = 3, Value = "Kragujevac"},
                new City{ Key = 4, Value = "Prokuplje"},
                new City{ Key = 5, Value = "Novi Sad"},
                new City{ Key = 6, Value = "Ruma"},
            };
        }
    }
    /// <summary>
    /// Entry in the city list: Key is the numeric identifier and Value is the displayed name.
    /// </summary>
    public class City
    {
        public int Key { get; set; }
        public string Value { get; set; }
    }
}
