// Stand-in for the Xamarin.Essentials package: the app's data folder on this machine.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        // MOBILE_DATA_DIR if set, else the user's local application data folder /Mobile; created on first use.
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("MOBILE_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Mobile");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
