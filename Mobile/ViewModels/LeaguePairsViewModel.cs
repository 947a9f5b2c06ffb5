/*
 * Shows one league's matches with odds for a chosen bet game. ExecuteLoadParoviItemsCommand,
 * usually started by RefreshCommand, loads the matches and reads sport and league from the first
 * one. It then sets the column labels and layout code and fills MostPlayedBets with the options.
 * Setting SelectedTemplate queues UpdateItemTemplate. When the most-played picker is shown, that
 * run loads each match's odds through ExecuteLoadTipIDssCommand, then picks the row template from
 * the option's ID. Both loads write the shared label and layout properties. Taps reach
 * ExecuteTipSelectOrDeselect through ButtonTipClicked, which toggles the odd in the local database
 * and on the ticket.
 */
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Mobile.Enums;
using Mobile.Models;
using Mobile.Services;
using Mobile.Helpers;
using Mobile.Controls;

namespace Mobile.ViewModels
{
    public class LeaguePairsViewModel : BaseViewModel
    {

        DataTemplate itemTemplate; 
        ObservableCollection<string> templateOptions;
        string selectedTemplate;
        readonly System.Threading.SemaphoreSlim templateGate = new System.Threading.SemaphoreSlim(1, 1);

        /// <summary>
        /// UpdateItemTemplate builds a new DataTemplate on each run that picks one, so the
        /// reference differs and the list is notified every time.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set
            {
                if (itemTemplate != value)
                {
                    itemTemplate = value;
                    OnPropertyChanged("ItemTemplate");
                }
            }
        }
        /// <summary>
        /// Replaced only for leagues that get the most-played picker.
        /// SetTemplateOptionsAndDefaultOptions leaves it as it was and changes MostPlayedBets
        /// instead.
        /// </summary>
        public ObservableCollection<string> TemplateOptions
        {
            get => templateOptions;
            set
            {
                if (templateOptions != value)
                {
                    templateOptions = value;
                    OnPropertyChanged("TemplateOptions");
                }
            }
        }
        public string SelectedTemplate
        {
            get => selectedTemplate;
            set
            {
                if (selectedTemplate != value)
                {
                    selectedTemplate = value;
                    OnPropertyChanged("SelectedTemplate");

                    // The template reload is queued on the main thread, where the list is drawn,
                    // so the property change is not blocked by the awaited odds fetches. The gate
                    // runs one reload at a time, in the order the options were picked. Any
                    // exception a reload throws is lost.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await templateGate.WaitAsync();
                        try { await UpdateItemTemplate(); }
                        catch (Exception) { }
                        finally { templateGate.Release(); }
                    });
                }
            }
        }

        public IDataStoreGetListByID<Pair> DataStoreParovi => DependencyService.Get<IDataStoreGetListByID<Pair>>();

        bool _isVisibleMostPlayedBets;
        public bool IsVisibleMostPlayedBets
        {
            get => _isVisibleMostPlayedBets;
            set => SetProperty(ref _isVisibleMostPlayedBets, value);
        }
        /// <summary>
        /// Bet-game options for the current league. UpdateItemTemplate finds the entry whose Name
        /// equals SelectedTemplate, then uses its TIPIDS to fetch odds and its ID to pick the row
        /// template.
        /// </summary>
        ObservableRangeCollection<LeagueMostPlayedTemplate> _mostPlayedBets;
        public ObservableRangeCollection<LeagueMostPlayedTemplate> MostPlayedBets
        {
            get => _mostPlayedBets;
            set => SetProperty(ref _mostPlayedBets, value);
        }

        /// <summary>
        /// Every branch of the league load sets this and IsVisibleMostPlayedBets to opposite
        /// values. When this is true, UpdateItemTemplate skips the odds fetch and keeps the odds
        /// that came with the matches.
        /// </summary>
        bool _isVisibleDefaultBetGame;
        public bool IsVisibleDefaultBetGame
        {
            get => _isVisibleDefaultBetGame;
            set => SetProperty(ref _isVisibleDefaultBetGame, value);
        }

        public ICommand NavigateCommand { get; set; }

        int _selectedLeagueID;
        public int SelectedLeagueID
        {
            get => _selectedLeagueID;
            set => SetProperty(ref _selectedLeagueID, value);
        }

        int _selectedSportID;
        public int SelectedSportID
        {
            get => _selectedSportID;
            set => SetProperty(ref _selectedSportID, value);
        }

        string _sportName { get; set; }
        /// <summary>
        /// Unlike the SetProperty-based properties, this setter raises PropertyChanged even when
        /// the value is unchanged. LeagueName, DefaultBetGame and PositionOneShortName behave the
        /// same way.
        /// </summary>
        public string SportName
        {
            get => _sportName;
            set
            {
                if (_sportName != value)
                {
                    _sportName = value;
                }
                OnPropertyChanged(nameof(SportName));
            }
        }
        string _leagueName { get; set; }
        public string LeagueName
        {
            get => _leagueName;
            set
            {
                if (_leagueName != value)
                {
                    _leagueName = value;
                }
                OnPropertyChanged(nameof(LeagueName));
            }
        }
        string _defaultBetGame;
        /// <summary>
        /// Reset to the translated three-way name at each league load and used as the Name of the
        /// single default option, so SelectedTemplate and the MostPlayedBets lookup match.
        /// ExecuteLoadTipIDssCommand clears it to null.
        /// </summary>
        public string DefaultBetGame
        {
            get => _defaultBetGame;
            set
            {
                if (_defaultBetGame != value)
                {
                    _defaultBetGame = value;
                }
                OnPropertyChanged(nameof(DefaultBetGame));
            }
        }

        string _positionOneShortName;
        /// <summary>
        /// Column labels. In three-way rows PositionOne, Two and Three label K0, K1 and K2. In the
        /// default two-way fetch, PositionTwo and PositionThree label K0 and K2, and PositionOne is
        /// null.
        /// </summary>
        public string PositionOneShortName
        {
            get => _positionOneShortName;
            set
            {
                if (_positionOneShortName != value)
                {
                    _positionOneShortName = value;
                }
                OnPropertyChanged(nameof(PositionOneShortName));
            }
        }

        string _positionTwoShortName;
        public string PositionTwoShortName
        {
            get => _positionTwoShortName;
            set => SetProperty(ref _positionTwoShortName, value);
        }
        string _positionThreeShortName;
        public string PositionThreeShortName
        {
            get => _positionThreeShortName;
            set => SetProperty(ref _positionThreeShortName, value);
        }
        int _threeTwoOneWayOrOverUnder;
        /// <summary>
        /// Layout code written by both loads: 0 for three odds, 1 for two, 2 for one, 3 for
        /// over/under.
        /// </summary>
        public int ThreeTwoOneWayOrOverUnder
        {
            get => _threeTwoOneWayOrOverUnder;
            set => SetProperty(ref _threeTwoOneWayOrOverUnder, value);
        }

        public ObservableCollection<Pair> _pairs;
        public ObservableCollection<Pair> Items
        {
            get => _pairs;
            set => SetProperty(ref _pairs, value);
        }

        public Task TaskFirst { get; set; }

        /// <summary>
        /// Both collections are created empty so bindings and the first Clear in a load never see
        /// null. NavigateCommand builds a Shell route from the match ID; for example, PID 42 gives
        /// MatchDetailsPage?matchId=42.
        /// </summary>
        public LeaguePairsViewModel()
        {

            Items = new ObservableCollection<Pair>();
            MostPlayedBets = new ObservableRangeCollection<LeagueMostPlayedTemplate>();
            
            NavigateCommand = new Command<int>(async (int PID) => await Shell.Current.GoToAsync($"MatchDetailsPage?matchId={PID}"));
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The command does not await the load. TaskFirst holds the running task so
                    // callers can await it. The picked option is cleared first, so the load's
                    // option reloads the fresh matches even when it is the one already shown.
                    selectedTemplate = null;
                    TaskFirst = ExecuteLoadParoviItemsCommand(SelectedLeagueID);
                });
            }
        }

        /// <summary>
        /// Expects the tapped tip's PID to be in Items and its TID in that match's
        /// ListCoefficients; FirstOrDefault returns null otherwise. The database toggle and the
        /// ticket update are separate steps. The ticket is changed only when IsOddSelectable allows
        /// this match, tip and odd value.
        /// </summary>
        public async Task ExecuteTipSelectOrDeselect(Tipovi tip)
        {
            var selectedPar = Items.FirstOrDefault(p => p.PID == tip.PID);
            var selectedTip = selectedPar.ListCoefficients.FirstOrDefault(t => t.TID == tip.TID);

            SelectedTipLocale selTip = new SelectedTipLocale
            {
                ParId = selectedTip.PID,
                TipId = selectedTip.TID,
                Border = selectedTip.G
            };


            var isTipSelectedSuccess = await App.database.SelectAndDeselct(selTip);

            if (isTipSelectedSuccess)
            {
                // IsSelected is flipped only when the database reports the toggle succeeded, so a
                // failed write leaves the button as it was.
                tip.IsSelected = !tip.IsSelected;
            }


            // InvariantCulture reads the dot in an odd such as "1.85" as the decimal point on
            // every device culture, giving 1.85.
            var isTipSelectable = TicketSelectedDataViewModel.IsOddSelectable(selectedTip.PID, selectedTip.TID, null, Convert.ToDecimal(selectedTip.K, CultureInfo.InvariantCulture));

            if (isTipSelectable)
            {
                // isTipSelected is read from the stored tip after the toggle, so when the tapped
                // tip is that same object it carries the new state.
                var tip_ = new TipMin()
                {
                    Sifra = selectedPar.S,
                    ParId = selectedTip.PID,
                    ParNaziv = selectedPar.PN,
                    Granica = selectedTip.G,
                    IgraNaziv = selectedTip.IN,
                    Kvota = Convert.ToDecimal(selectedTip.K, CultureInfo.InvariantCulture),
                    TezOrder = selectedTip.TO,                    
                    TipPecati = selectedTip.TPGDisplay,
                    isTipSelected = selectedTip.IsSelected,
                    TipId = selectedTip.TID,
                    BegginingTime = selectedPar.DI,
                    LeagueName = selectedPar.LN,
                    isLive = "0"
                };
                TicketSelectedDataViewModel.AddOrRemoveFromTicketList(tip_);

                // After each add or remove, the ticket's BrPar value is sent as text under the
                // "ShellCounter" message.
                MessagingCenter.Send(TicketSelectedDataViewModel.TiketJsStatic.BrPar.ToString(), "ShellCounter");
            }
        }

        /// <summary>
        /// Fills each match's odds for the three tip IDs of a picker option, with one data-store
        /// call per tip and match. An exception anywhere ends the loop, and matches not yet reached
        /// keep the odds from the previous load.
        /// </summary>
        public async Task ExecuteLoadTipIDssCommand(List<int> ids)
        {
            try
            {
                DefaultBetGame = null;
                // ids needs at least three entries, and a third ID of 0 means there is no third
                // odd. With fewer entries the exception is caught before any match changes.
                var tipID1 = ids[0];
                var tipID2 = ids[1];
                var tipID3 = ids[2];

                var ltipovi = new List<Tipovi>();
                foreach (var pair in Items)
                {
                    ltipovi.Clear();

                    // Placeholders go in first. ButtonTipClicked ignores taps on "-", so taps on a
                    // match left without odds do nothing.
                    pair.K0 = "-";
                    pair.K1 = "-";
                    pair.K2 = "-";

                    // Layout and labels belong to the whole view model but are rewritten for every
                    // match, so the values left after the loop come from the last match in Items.
                    ThreeTwoOneWayOrOverUnder = 1;
                    PositionOneShortName = null;

                    var tip1 = await DataStoreParovi.GetItemsTipoviByTipID(pair.PID, tipID1);
                    var tip2 = await DataStoreParovi.GetItemsTipoviByTipID(pair.PID, tipID2);
                    // A match no longer in the synced offer has no odds; it keeps the
                    // placeholders and the next match is loaded.
                    if (tip1 == null || tip2 == null)
                        continue;
                    tip1.IN = App.Broker.GetIgraNaziv(tipID1, App.Language);

                    pair.K0 = tip1.K;
                    pair.K2 = tip2.K;
                    
                    // Two-way rows take their border from tip1.G; the three-way branches below
                    // replace it with tip2.Granica.
                    pair.Border = tip1.G.ToString();

                    ltipovi.Add(tip1);
                    ltipovi.Add(tip2);

                    PositionTwoShortName = tip1.TPGDisplay;
                    PositionThreeShortName = tip2.TPGDisplay;

                    if (SelectedSportID == (int)EnumSport.Football)
                    {
                        var tip3 = new Tipovi();

                        // With a third ID the row becomes three-way: tip1, tip2 and tip3 fill K0,
                        // K1 and K2, and the labels follow them.
                        if (tipID3 != 0)
                        {
                            tip3 = await DataStoreParovi.GetItemsTipoviByTipID(pair.PID, tipID3);
                            ltipovi.Add(tip3);

                            ThreeTwoOneWayOrOverUnder = 0;
                            PositionOneShortName = tip1.TPGDisplay;
                            PositionTwoShortName = tip2.TPGDisplay;
                            PositionThreeShortName = tip3.TPGDisplay;

                            pair.K1 = tip2.K;
                            pair.K2 = tip3.K;
                            pair.Border = tip2.Granica;
                        }
                    }
                    if (SelectedSportID == (int)EnumSport.Basketball)
                    {
                        // For these sport-22 tip IDs the pair is shown as over/under (layout 3).
                        if (tipID1 == 103 || tipID1 == 121 || tipID1 == 455)
                        {
                            // Example: ids [121, x, 0] gives layout 3, KOver from tip1, KUnder
                            // from tip2, and labels "1", null and "2".
                            ThreeTwoOneWayOrOverUnder = 3;

                            pair.Border = tip1.Granica.ToString();
                            pair.KOver = tip1.K;
                            pair.KUnder = tip2.K;

                            PositionOneShortName = "-";
                            PositionTwoShortName = null;
                            PositionThreeShortName = "+";


                            if (tipID1 == 121)
                            {
                                PositionOneShortName = "1";
                                PositionThreeShortName = "2";
                            }
                            // For this ID the labels change to combined outcomes.
                            if (tipID1 == 455)
                            {
                                pair.KUnder = tip2.K;
                                pair.KOver = tip1.K;
                                PositionOneShortName = null;
                                PositionTwoShortName = "1 & +";
                                PositionThreeShortName = "2 & +";
                            }
                        }
                        else
                        {
                            var tip3 = new Tipovi();

                            // Other basketball games follow the football rule: a non-zero third ID
                            // makes the row three-way, otherwise it stays two-way.
                            if (tipID3 != 0)
                            {
                                ThreeTwoOneWayOrOverUnder = 0;
                                tip3 = await DataStoreParovi.GetItemsTipoviByTipID(pair.PID, tipID3);
                                pair.K1 = tip2.K;
                                pair.K2 = tip3.K;
                                pair.Border = tip2.Granica;
                                ltipovi.Add(tip3);

                                PositionOneShortName = tip1.TPGDisplay;
                                PositionTwoShortName = tip2.TPGDisplay;
                                PositionThreeShortName = tip3.TPGDisplay;
                            }
                        }
                    }
                    // A new collection holds only the odds fetched for this match;
                    // ExecuteTipSelectOrDeselect searches it by TID.
                    pair.ListCoefficients = new ObservableCollection<Tipovi>(ltipovi);
                }
            }
            catch (Exception)
            {
            }

            await Task.CompletedTask;

        }

        /// <summary>
        /// Entry load for a league. The sport, league name and title are taken from the first
        /// match; an empty league only shows the empty view.
        /// </summary>
        public async Task ExecuteLoadParoviItemsCommand(int lid)
        {
            try
            {
                // VisibleLoad is cleared here only for an empty league or an exception. Otherwise
                // the UpdateItemTemplate run queued by setting SelectedTemplate clears it. Any
                // exception is dropped.
                VisibleLoad = true;
                DefaultBetGame = TranslationsStatic.OBThreeWay;
                SelectedLeagueID = lid;

                var data = await DataStoreParovi.GetItemsAsync(lid, true);
                Items = new ObservableCollection<Pair>(data);
                if (Items.Count == 0)
                {
                    IsEmptySource = true;
                    VisibleLoad = false;
                    return;
                }

                SelectedSportID = Items[0].SID;
                LeagueName = Items[0].LN;
                SportName = Items[0].SN;
                Title = LeagueName;

                if (SelectedSportID == (int)EnumSport.Football || SelectedSportID == (int)EnumSport.Basketball)
                {
                    // Basketball leagues whose name contains "Player" (case-sensitive) get a
                    // single over/under option with ID 4 instead of the picker.
                    if (SelectedSportID == (int)EnumSport.Basketball && LeagueName.Contains("Player"))
                    {
                        IsVisibleMostPlayedBets = false;
                        IsVisibleDefaultBetGame = true;
                        SetTemplateOptionsAndDefaultOptions(4);//+/-
                    }
                    else
                    {
                        MostPlayedBets.Clear();
                        // The picker options come from CreateSportMostPlayedPicker. The first is
                        // selected, which queues the odds fetch for it.
                        MostPlayedBets.AddRange(CreateListOfMostPlayedBetGameForSelectedSport.CreateSportMostPlayedPicker(SelectedSportID));

                        TemplateOptions = new ObservableCollection<string>();
                        foreach (var item in MostPlayedBets)
                        {
                            TemplateOptions.Add(item.Name);
                        }
                        SelectedTemplate = TemplateOptions[0];
                        IsVisibleMostPlayedBets = true;
                        IsVisibleDefaultBetGame = false;
                    }
                }
                else
                {
                    IsVisibleMostPlayedBets = false;
                    IsVisibleDefaultBetGame = true;
                }

                // Sports listed here, including the raw ID 43, get one default option with ID 2.
                // UpdateItemTemplate then picks TwoWayTemplate and fetches no odds.
                if (SelectedSportID == (int)EnumSport.Tennis || SelectedSportID == (int)EnumSport.Volleyball || SelectedSportID == (int)EnumSport.Baseball || SelectedSportID == 43 || SelectedSportID == (int)EnumSport.TableTennis)
                {
                    PositionOneShortName = null;
                    PositionTwoShortName = "1";
                    PositionThreeShortName = "2";
                    ThreeTwoOneWayOrOverUnder = 1;
                    SetTemplateOptionsAndDefaultOptions(2);//12
                }
                else if (SelectedSportID == 25)
                {
                    // Sport 25 gets the one-way layout and default ID 1, which maps to
                    // OneWayTemplate.
                    PositionOneShortName = null;
                    PositionTwoShortName = null;
                    PositionThreeShortName = "1";
                    ThreeTwoOneWayOrOverUnder = 2;
                    SetTemplateOptionsAndDefaultOptions(1);//1
                }
                else if (SelectedSportID == (int)EnumSport.Basketball || SelectedSportID == (int)EnumSport.Handball)
                {
                    // The over/under default for player leagues also applies to handball here; for
                    // basketball it repeats the option already set above.
                    if (LeagueName.Contains("Player"))// IF PLAYER PROPS
                    {
                        PositionOneShortName = "-";
                        PositionTwoShortName = null;
                        PositionThreeShortName = "+";
                        ThreeTwoOneWayOrOverUnder = 3;
                        SetTemplateOptionsAndDefaultOptions(4);//+/-
                    }
                    else
                    {
                        PositionOneShortName = "1";
                        PositionTwoShortName = "X";
                        PositionThreeShortName = "2";
                        ThreeTwoOneWayOrOverUnder = 0; //3W
                        // Basketball keeps the picker built above; only handball gets the single
                        // three-way option with ID 0.
                        if (SelectedSportID != (int)EnumSport.Basketball)
                        {
                            SetTemplateOptionsAndDefaultOptions(0);
                        }
                    }
                }
                else
                {
                    PositionOneShortName = "1";
                    PositionTwoShortName = "X";
                    PositionThreeShortName = "2";
                    ThreeTwoOneWayOrOverUnder = 0; //3W 
                    // Football keeps its picker; every other sport reaching this branch gets the
                    // three-way default with ID 0.
                    if (SelectedSportID != (int)EnumSport.Football)
                    {
                        SetTemplateOptionsAndDefaultOptions(0);
                    }
                }
                // Items has at least one match here, so this clears any empty state left by an
                // earlier load.
                IsEmptySource = Items.Count() == 0;
            }
            catch (Exception) { VisibleLoad = false; }
        }

        /// <summary>
        /// Replaces the options with one entry named DefaultBetGame that carries the given layout
        /// ID, and selects it. If SelectedTemplate already holds that name, the setter queues no
        /// reload.
        /// </summary>
        public void SetTemplateOptionsAndDefaultOptions(int id)
        {
            MostPlayedBets.Clear();
            MostPlayedBets.Add(new LeagueMostPlayedTemplate() { Name = DefaultBetGame, ID = id });
            SelectedTemplate = DefaultBetGame;
        }

        public async Task ExecuteSelectetdTips()
        {
            // Passes a list copied from Items, so later changes to Items do not alter what the
            // helper walks.
            await PairHelper.SelectAndDeselectOnResume(Items.ToList());
        }

        /// <summary>
        /// When queued by SelectedTemplate, this runs on the main thread under the gate. With no
        /// selection it only toggles VisibleLoad. The option is found by Name in MostPlayedBets.
        /// With the picker shown, its tip IDs are fetched first, then its ID picks the row
        /// template.
        /// </summary>
        public async Task UpdateItemTemplate()
        {
            VisibleLoad = true;
            int selTempID = 0;
            if (SelectedTemplate != null)
            {
                if (!IsVisibleDefaultBetGame)
                {                    
                    var selectedTemplateTIPID = MostPlayedBets.FirstOrDefault(x => x.Name == SelectedTemplate).TIPIDS;
                    await ExecuteLoadTipIDssCommand(selectedTemplateTIPID);                    
                }
                selTempID = MostPlayedBets.FirstOrDefault(x => x.Name == SelectedTemplate).ID;

                // ID 0 or 3 gives ThreeWayTemplate, 2 TwoWayTemplate, 1 OneWayTemplate, and any
                // other value, such as 4 for player leagues, OverUnderTemplate.
                if (selTempID == 0 || selTempID == 3)
                {
                    ItemTemplate = new DataTemplate(typeof(ThreeWayTemplate));
                }
                else if (selTempID == 2)
                {
                    ItemTemplate = new DataTemplate(typeof(TwoWayTemplate));
                }
                else if (selTempID == 1)
                {
                    ItemTemplate = new DataTemplate(typeof(OneWayTemplate));
                }
                else
                {
                    ItemTemplate = new DataTemplate(typeof(OverUnderTemplate));
                }
            }
            VisibleLoad = false;
        }

        public ICommand ButtonTipClicked
        {
            get
            {
                // A new Command is built on each read. Taps on an odd of "-", the placeholder for
                // a missing odd, are ignored.
                return new Command<Tipovi>(async (Tipovi tip) =>
                {
                    if (tip.K != "-")
                    {
                        await ExecuteTipSelectOrDeselect(tip);
                    }
                });
            }
        }
    }
}
