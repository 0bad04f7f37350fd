// Stand-in for Xamarin.Essentials (whose served build throws off a device), for running on the stand-in phone.
// The phone sets Geolocation.Position (null: no fix, as with location turned off).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public enum GeolocationAccuracy
    {
        Medium
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public static class Geolocation
    {
        public static Location Position { get; set; }

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Position);

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Position);
    }
}
