using System;
using System.IO;
using Backend;
using DroidHost;
using Microsoft.AspNetCore.Builder;

namespace Mobile.Tests
{
    /// <summary>
    /// Starts the program as the start command does: the stand-in server on a free 127.0.0.1 port
    /// (once per test run), then the app in DroidHost with its settings pointed at it and a fresh
    /// data folder.
    /// </summary>
    public static class TestApp
    {
        static WebApplication server;

        public static WebApplication Server
        {
            get
            {
                if (server == null)
                    server = Backend.Server.Start();
                return server;
            }
        }

        public static string Url => Server.BaseUrl().TrimEnd('/');

        /// <summary>Starts the app against url (default: the test run's server; or another stand-in server, e.g. one started from a test's own seed), which offers apkVersion as the
        /// newest release (default: the installed version, so no update popup covers the shell).</summary>
        public static Host Start(string url = null, string apkVersion = null)
        {
            url ??= Url;
            Server.Store().Seed["version"]["ApkVersion"] = apkVersion ?? typeof(App).Assembly.GetName().Version.ToString(3);
            Environment.SetEnvironmentVariable("APIBackendUrl", url + "/");
            foreach (var key in new[] { "APIV2URL", "RegistrationApi", "LivescoreApi", "LiveOddsByPairsApi", "ConnectivityProbeUrl" })
                Environment.SetEnvironmentVariable(key, url);
            Environment.SetEnvironmentVariable("LiveAllMatchesApi", url + "/api/LiveOdds/GetAll?SLID=");
            Environment.SetEnvironmentVariable("LiveDetailsMatchApi", url + "/api/LiveOdds/GetByParIDs?SLID=");
            Environment.SetEnvironmentVariable("MOBILE_DATA_DIR", Path.Combine(Path.GetTempPath(), "mobile-tests", Guid.NewGuid().ToString("N")));
            MemoryDeserializer.Store.Clear();
            // the app's statics as a fresh process has them: the offer loads on the first tab, live feeds start from 0
            App.firstRunMaster = true;
            App.firstRunStartPage = false;
            App.SelectedSportMaster = -2;
            App.LASTRVV = null;
            App.SLID = App.SPLIDLIvescore = App.SelectedSportLiveMatch = 0;
            DroidServices.Register();
            return Host.Start(() => new App());
        }
    }
}
