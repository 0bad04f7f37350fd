/*
 * Page explaining export that, on construction, configures a banner ad and may show an
 * interstitial based on settings from AdsClass, and whose button opens an account web page in the
 * browser.
 */
using Connect.Helpers;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExportInstruction : ContentPage
    {
        readonly AdsClass AdsClass = new AdsClass();
        public ExportInstruction()
        {
            InitializeComponent();

            var Banner = AdsClass.GetAdId();
            if (Banner.ShowAd)
            {
                myAd.AdsId = Banner.AdId;
            }
            else
            {
                // When ads are off, the banner is hidden and its AdsId is never set.
                myAd.IsVisible = false;
            }

            var Interstitial = AdsClass.GetInterstitial();
            if (Interstitial.ShowAd)
            {
                // Show runs before load, so the ad shown here comes from an earlier load, not the
                // one requested next.
                MarcTron.Plugin.CrossMTAdmob.Current.ShowInterstitial();
                MarcTron.Plugin.CrossMTAdmob.Current.LoadInterstitial(Interstitial.AdId);
            }
        }
        private async void Btn_VisitWebsite_Clicked(object sender, EventArgs e)
        {
            await Browser.OpenAsync("https://app.example/account/", BrowserLaunchMode.SystemPreferred);
        }
    }
}
