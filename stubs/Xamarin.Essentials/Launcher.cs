// Stand-in for the Xamarin.Essentials package: Launcher and Browser, which print the address they would open.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task<bool> OpenAsync(Uri uri)
        {
            Console.Out.WriteLine("OPEN " + uri);
            return Task.FromResult(true);
        }
    }

    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri)
        {
            Console.Out.WriteLine("OPEN " + uri);
            return Task.FromResult(true);
        }
    }
}
