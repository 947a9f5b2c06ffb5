/*
 * Fetches live details for one pair, sending the last seen SLID with each request. The first item
 * of the returned JSON array becomes a LivePairMatchDetails via CreateLivePair, its odds are
 * marked selected against tips saved locally, and the result either fills an empty LivePar or is
 * merged through AddOrUpdate. A change in StatusNameTemp is broadcast; being offline or any
 * exception returns false.
 */
using Mobile.LiveModels;
using Mobile.Models;
using Mobile.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mobile.Services
{
    public partial class LiveMatchDetailsService
    {
        public async Task<bool> ExecuteAsync(int parIds)
        {
            // Captured first so a status change made while this call runs can be detected at the
            // end.
            string statusNameBefore = StatusNameTemp;
            // A different pair resets SLID to 0 and LivePar to an empty pair whose ParId is 0, so
            // the response replaces it whole instead of merging into the old pair.
            if (ParId != parIds)
            {
                SLID = 0;
                LivePar = new LivePairMatchDetails
                {
                    Odds = new System.Collections.ObjectModel.ObservableCollection<LiveOddMatchDetails>()
                };
            }
            ParId = parIds;

            try
            {
                if (App.IsOnline)
                {
                    var httpResponse = await client.GetAsync($"{App.LiveDetailsMatchApi}{SLID}&parids={parIds}");
                    httpResponse.EnsureSuccessStatusCode();
                    string json = await httpResponse.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<List<object>>(json);
                    if (data.Count > 0)
                    {
                        dynamic dat = data[0];
                        // SLID only moves forward: a reported 5 while 7 is held keeps 7.
                        if (dat.H.SLID > SLID)
                        {
                            SLID = dat.H.SLID;
                        }
                        LivePairMatchDetails liveMatchDetails = await CreateLivePair(dat);

                        var odds = await App.Database.GetAllSelectedTips();
                        foreach (var o in odds)
                        {
                            foreach (LiveOddMatchDetails od in liveMatchDetails.Odds)
                            {
                                // Pair, tip and border must all match; a null Border compares as
                                // its default.
                                if ((parIds == o.ParId) && (od.TipId == o.TipId) && (od.Granica == o.Border.GetValueOrDefault()))
                                {
                                    od.IsSelected = true;
                                }
                            }
                        }

                        if (LivePar != null && LivePar.ParId == 0)
                        {
                            LivePar = liveMatchDetails;
                        }
                        else
                        {
                            AddOrUpdate(liveMatchDetails);
                        }

                        if (statusNameBefore != StatusNameTemp)
                        {
                            MessagingCenter.Send(this, "LiveMatchChangesStatus");
                        }
                        
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Offline, the stopwatch and its subscription are stopped before navigating,
                    // passing this page's name along.
                    App.stopWatch.Stop();
                    MessagingCenter.Unsubscribe<string>(this, "stopwatchCall");
                    string page = "LiveMatchDetailsPage";
                    await Shell.Current.GoToAsync($"NoInternetPage?page={page}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Failures, including non-success status codes, are reported as a CallAlert
                // message instead of thrown.
                MessagingCenter.Send(this, "CallAlert", ex.Message);
                return false;
            }
        }
    }
}
