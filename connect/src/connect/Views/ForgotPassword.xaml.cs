/*
 * Shows a password-reset page with an ad banner that is filled or hidden depending on AdsClass. A
 * click checks for internet access, then sends the entered email in a GET request to the reset
 * endpoint. On success, the input controls are replaced by a confirmation message.
 */
using Connect.Helpers;
using Connect.Models;
using Connect.Resources;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPassword : ContentPage
    {
        readonly AdsClass AdsClass = new AdsClass();
        public ForgotPassword()
        {
            InitializeComponent();

            AdReplyModel ad = AdsClass.GetAdId();
            if (ad.ShowAd)
            {
                myAds.AdsId = ad.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }
        }

        async void Btn_forgetPass_Clicked(object sender, EventArgs e)
        {
            indicator.IsRunning = true;

            string mail = TB_email.Text;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
            }
            else
            {
                try
                {
                    using HttpClient client = new HttpClient();
                    // A null email becomes an empty string, and escaping keeps characters such as
                    // '+' or '&' from breaking the query string.
                    string url = Settings.ResetPasswordUrl + "UserData/ResetPassword/?mainmail=" + Uri.EscapeDataString(mail ?? string.Empty);
                    var reply = await client.GetStringAsync(url);
                    string message = JsonConvert.DeserializeObject<string>(reply);

                    // These run only if the request and deserialization both succeed, so the input
                    // controls stay visible after a failure.
                    TB_email.IsVisible = false;
                    Btn_forgetPass.IsVisible = false;
                    Lbl1.IsVisible = false;
                    lblmsg.Text = AppResources.wesentreset;
                }
                catch (Exception ex)
                {
                    await DisplayAlert(AppResources.erroroccured, AppResources.erroroccured + ": " + ex.Message, AppResources.ok);
                }
            }
            // Every path, including both alerts, reaches here, so the indicator always stops.
            indicator.IsRunning = false;
        }
    }
}
