/*
 * Filters a fixed list of four sample entries by a search string. Setting SearchText rebuilds
 * FilterDummyData from DummyData with a case-insensitive substring match, or points it back at
 * DummyData when the string is empty. The constructor seeds DummyData, shows it unfiltered and
 * sets the page title.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mobile.ViewModels
{
    class SearchPageViewModel : BaseViewModel
    {
           string searchText = "";

        public string SearchText
        {
            get { return searchText; }
            set
            {
                // Filtering runs only when SetProperty returns true, so re-setting the same text
                // does not rebuild the list; a null value throws on Length.
                if (SetProperty(ref searchText, value))
                {
                    if (searchText.Length < 1)
                    {
                        // Shares the DummyData instance itself rather than a copy.
                        FilterDummyData = DummyData;
                    }
                    else
                    {
                        // Both sides are lower-cased, so "ma" keeps "Manchester United" and "Real
                        // Madrid" but drops "FC Barcelona" and "Liverpool F.C"; an entry with null
                        // Text would throw here.
                        FilterDummyData = new ObservableCollection<TestModel>(DummyData.Where(i => i.Text.ToLower().Contains(searchText.ToLower())));
                    }
                }
            }
        }
        ObservableCollection<TestModel> dummyData;
        public ObservableCollection<TestModel> DummyData
        {
            get { return dummyData; }
            set { SetProperty(ref dummyData, value); }
        }
        ObservableCollection<TestModel> filterDummyData;
        public ObservableCollection<TestModel> FilterDummyData
        {
            get => filterDummyData;
            set {
                SetProperty(ref filterDummyData, value);
            }
        }
        public class TestModel
        {
            public String Text { get; set; }
        }
        public ICommand NavigateBackCommand { get; }

        public ICommand NavigateToDetailCommand { get; set; }
        private Page previousPage;

        public SearchPageViewModel()
        {
            DummyData = new ObservableCollection<TestModel>
            {
                new TestModel { Text = "Manchester United"},
                new TestModel { Text = "FC Barcelona"},
                new TestModel { Text = "Real Madrid"},
                new TestModel { Text = "Liverpool F.C"},
            };
            // Both properties start on the same collection, so the full list shows before any
            // search.
            FilterDummyData = DummyData;

            Title = "SEARCH FOR MATCH";

        }
    }
}
