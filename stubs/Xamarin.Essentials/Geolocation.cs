// Stand-in for the Xamarin.Essentials package: Geolocation and Geocoding, which this machine does not have (they throw FeatureNotSupportedException).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy { Medium }

    public class GeolocationRequest
    {
        // The machine has no location, so the request's accuracy and timeout are not kept.
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
        }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
    }

    public class Placemark
    {
        public string AdminArea { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public string FeatureName { get; set; }
        public string Locality { get; set; }
        public string PostalCode { get; set; }
        public string SubAdminArea { get; set; }
        public string SubLocality { get; set; }
        public string SubThoroughfare { get; set; }
        public string Thoroughfare { get; set; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) =>
            throw new FeatureNotSupportedException("This device has no location service.");
    }

    public static class Geocoding
    {
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude) =>
            throw new FeatureNotSupportedException("This device has no geocoder.");
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }

    // Named by a `using static` in the sign-up view model; none of its members are called.
    public static class Permissions { }
}
