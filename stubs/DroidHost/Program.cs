// Stands in for the Android head (Mobile.Droid's MainActivity): registers the platform's services,
// creates the app and then reads commands from standard input, one a line, printing what the screen shows.
using System;
using Xamarin.Forms;

namespace DroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            DroidServices.Register();
            return Run(() => new Mobile.App());
        }

        /// <summary>Starts the app in the host and carries out the commands read from standard input.</summary>
        public static int Run(Func<Application> createApp)
        {
            var host = Host.Start(createApp, Console.Out);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                host.Execute(line);
            }
            host.Dispose();
            return 0;
        }
    }
}
