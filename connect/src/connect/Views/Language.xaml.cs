/*
 * Lets the user pick Arabic or English. Each button sets the resource culture and the stored
 * language setting to the same code, then pushes the onboarding page. The constructor shows the ad
 * view with its id or hides it, depending on the ad settings. A helper turns a bitmap into PNG
 * bytes.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    public static class BitmapExtension
    {
        public static byte[] BitmapToByteArray(this System.Drawing.Bitmap bitmap)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                // PNG is lossless, and ToArray copies the whole buffer whatever the stream
                // position is.
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Language : ContentPage
    {
        private CultureInfo culture;
        readonly Helpers.AdsClass AdsClass = new Helpers.AdsClass();
        public Language()
        {
            InitializeComponent();

            var ad = AdsClass.GetAdId();
            if (ad.ShowAd == true)
            {
                myAds.AdsId = ad.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }
        }

        private void Arabic_Clicked(object sender, EventArgs e)
        {
            culture = new CultureInfo("ar");
            // Later resource lookups return Arabic strings, and Settings records the same "ar"
            // code.
            Connect.Resources.AppResources.Culture = culture;
            Helpers.Settings.Language = "ar";
            // PushAsync is not awaited, so the handler returns before navigation finishes, and
            // this page stays on the back stack.
            Navigation.PushAsync(new OnBoarding());
        }

        private void English_Clicked(object sender, EventArgs e)
        {
            culture = new CultureInfo("en");
            Connect.Resources.AppResources.Culture = culture;
            Helpers.Settings.Language = "en";
            Navigation.PushAsync(new OnBoarding());
        }
    }
}
