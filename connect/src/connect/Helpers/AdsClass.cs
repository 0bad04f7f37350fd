using Connect.Models;
using Xamarin.Forms;

namespace Connect.Helpers
{
    /// <summary>
    /// Gives each page the ad unit to show: GetAdId for the banner, GetInterstitial for the
    /// full-screen ad, each for the platform the app runs on.
    /// </summary>
    public class AdsClass
    {
        public AdReplyModel GetAdId()
        {
            return new AdReplyModel
            {
                ShowAd = true,
                AdId = Device.RuntimePlatform == Device.iOS ? "ca-app-pub-0000000000000000/0000000001" : "ca-app-pub-0000000000000000/0000000000"
            };
        }

        public AdReplyModel GetInterstitial()
        {
            return new AdReplyModel
            {
                ShowAd = true,
                AdId = Device.RuntimePlatform == Device.iOS ? "ca-app-pub-0000000000000000/0000000003" : "ca-app-pub-0000000000000000/0000000002"
            };
        }
    }
}
