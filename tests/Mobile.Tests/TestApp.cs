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

        public static Host Start()
        {
            var url = Url;
            Environment.SetEnvironmentVariable("APIBackendUrl", url + "/");
            foreach (var key in new[] { "APIV2URL", "RegistrationApi", "LivescoreApi", "LiveOddsByPairsApi", "ConnectivityProbeUrl" })
                Environment.SetEnvironmentVariable(key, url);
            Environment.SetEnvironmentVariable("LiveAllMatchesApi", url + "/api/LiveOdds/GetAll?SLID=");
            Environment.SetEnvironmentVariable("LiveDetailsMatchApi", url + "/api/LiveOdds/GetByParIDs?SLID=");
            Environment.SetEnvironmentVariable("MOBILE_DATA_DIR", Path.Combine(Path.GetTempPath(), "mobile-tests", Guid.NewGuid().ToString("N")));
            MemoryDeserializer.Store.Clear();
            (App.firstRunMaster, App.firstRunStartPage) = (true, false); // as in a fresh process
            DroidServices.Register();
            return Host.Start(() => new App());
        }
    }
}
