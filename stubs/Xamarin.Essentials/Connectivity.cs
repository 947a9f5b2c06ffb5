// Stand-in for the Xamarin.Essentials package: Connectivity, reporting this machine's network and its changes.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { None, Internet }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        static NetworkAccess _last;
        static EventHandler<ConnectivityChangedEventArgs> _changed;
        static bool _watching;

        // Internet when an interface other than the loopback is up, or the loopback is (a server on this machine is reachable).
        public static NetworkAccess NetworkAccess =>
            NetworkInterface.GetIsNetworkAvailable() ||
            NetworkInterface.GetAllNetworkInterfaces().Any(i =>
                i.NetworkInterfaceType == NetworkInterfaceType.Loopback && i.OperationalStatus != OperationalStatus.Down)
                ? NetworkAccess.Internet
                : NetworkAccess.None;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                Watch();
                _changed += value;
            }
            remove => _changed -= value;
        }

        static void Watch()
        {
            if (_watching)
                return;
            _watching = true;
            _last = NetworkAccess;
            try
            {
                NetworkChange.NetworkAvailabilityChanged += (s, e) => Changed();
                NetworkChange.NetworkAddressChanged += (s, e) => Changed();
            }
            catch (PlatformNotSupportedException) { }
        }

        static void Changed()
        {
            var now = NetworkAccess;
            if (now == _last)
                return;
            _last = now;
            // Delivered on the main thread, as the device's broadcast is.
            Device.BeginInvokeOnMainThread(() => _changed?.Invoke(null, new ConnectivityChangedEventArgs(now)));
        }
    }
}
