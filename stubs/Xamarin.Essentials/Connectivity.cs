// Stand-in for Xamarin.Essentials (whose served build throws off a device), for running on the stand-in phone.
// The phone sets NetworkAccess when it goes offline or online.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }
}
