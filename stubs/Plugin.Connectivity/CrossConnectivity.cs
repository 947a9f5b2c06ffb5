// Stand-in for the Xam.Plugin.Connectivity package: reports this machine's network state and its changes.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        static readonly Lazy<IConnectivity> _current = new Lazy<IConnectivity>(() => new MachineConnectivity());

        public static IConnectivity Current => _current.Value;
    }

    class MachineConnectivity : IConnectivity
    {
        bool _last;

        public MachineConnectivity()
        {
            _last = IsConnected;
            try
            {
                NetworkChange.NetworkAvailabilityChanged += (s, e) => Changed();
                NetworkChange.NetworkAddressChanged += (s, e) => Changed();
            }
            catch (PlatformNotSupportedException) { }
        }

        // Connected when an interface other than the loopback is up, or the loopback is (a server on this machine is reachable).
        public bool IsConnected =>
            NetworkInterface.GetIsNetworkAvailable() ||
            NetworkInterface.GetAllNetworkInterfaces().Any(i =>
                i.NetworkInterfaceType == NetworkInterfaceType.Loopback && i.OperationalStatus != OperationalStatus.Down);

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        void Changed()
        {
            var now = IsConnected;
            if (now == _last)
                return;
            _last = now;
            // Delivered on the main thread, as the device's broadcast is.
            Device.BeginInvokeOnMainThread(() =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = now }));
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}
