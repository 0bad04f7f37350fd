/*
 * Screen for changing the signed-in user's password. The constructor shows the ad banner or hides
 * it, and the save button checks the new password, then sends a JSON PUT with the stored email and
 * all three fields to the site's change-password endpoint. Each outcome is reported in an alert,
 * and success goes back to the previous page.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Connect.Helpers;
using Newtonsoft.Json;
using Connect.Resources;

namespace Connect.Views.usersetting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        readonly AdsClass adsClass = new AdsClass();

        public ChangePassword()
        {
            InitializeComponent();
            var ad = adsClass.GetAdId();
            // The banner gets an ad id only when ShowAd is true; otherwise it is hidden.
            if (ad.ShowAd)
            {
                myAds.AdsId = ad.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }
        }

        private async void Btn_SavePass_Clicked(object sender, EventArgs e)
        {
            string currentpass = TB_CurrentPass.Text;
            string newpass = TB_NewPass.Text;
            string confirmpass = TB_ConfirmNewPass.Text;

            var json = JsonConvert.SerializeObject(new { Email = Settings.Email, CurrentPassword = currentpass, Password = newpass, ConfirmPassword = confirmpass });

            // Two empty boxes count as equal, so the empty check is needed to reject them; a
            // mismatch alone fails the first test.
            if (newpass != confirmpass || string.IsNullOrEmpty(newpass))
            {
                await DisplayAlert(AppResources.incorrectpass, AppResources.passnotidentical, AppResources.ok); return;
            }

            // Without internet no request is made, only an alert.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                HttpContent content = new StringContent(json);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpClient client = new HttpClient();

                try
                {
                    var response = await client.PutAsync(Settings.WebsiteUrl + "user/changeloggedpassword", content);
                    if (response.IsSuccessStatusCode)
                    {
                        // Password Changed
                        await DisplayAlert(AppResources.success, AppResources.editssaved, AppResources.ok);
                        await Navigation.PopAsync(); // back to user settings page
                    }
                    else
                    {
                        // The text added after the colon is the request message, not the server's
                        // response body.
                        await DisplayAlert(AppResources.notsaved, AppResources.errorsavingdata+":  " + response.RequestMessage, AppResources.ok);
                    }
                }
                catch
                {
                    // Any exception thrown while sending or awaiting the request ends here with a
                    // generic message.
                    await DisplayAlert(AppResources.notsaved, AppResources.errorsavingdata, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
            }
        }
    }
}
