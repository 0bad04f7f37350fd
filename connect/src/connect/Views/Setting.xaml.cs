/*
 * Code-behind for a settings page that shows the stored email, mobile number and verification
 * state, and lets the user change theme, change language, request a verification email, or open
 * the password and profile editing pages. The constructor fills the labels, sets the ad banner and
 * checks the radio button matching the saved theme. Theme choices are saved locally and applied at
 * once. Language changes and verification requests each check for internet first, then call the
 * server, and show an alert for success, a failed status or any exception.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Connect.Helpers;
using Connect.Models;
using Connect.Resources;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    public partial class Setting : ContentPage
    {
        /// <summary>
        /// Decides through GetAdId whether this page shows a banner and which ad id it uses.
        /// </summary>
        readonly AdsClass adsClass = new AdsClass();
        public Setting()
        {
            InitializeComponent();

            var ad = adsClass.GetAdId();
            // When ShowAd is false the banner is hidden and never gets an id.
            if (ad.ShowAd)
            {
                myAds.AdsId = ad.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }


            Lbl_Email.Text = Settings.Email;
            Lbl_Mobile.Text = Settings.Mobile;

            // Checking a button here raises its CheckedChanged handler, which writes the same
            // theme back and reapplies it. An unrecognised stored value leaves no button checked.
            switch (Settings.AppTheme)
            {
                case "Default":
                    RadioTheme_Default.IsChecked = true;
                    break;
                case "Light":
                    RadioTheme_Light.IsChecked = true;
                    break;
                case "Dark":
                    RadioTheme_Dark.IsChecked = true;
                    break;
                default:
                    break;
            }

            // The send-verification button stays visible only while the email is unverified.
            if (!Settings.MailVerified)
            {
                Lbl_EmailVerified.Text = "False";
                Lbl_EmailVerified.TextColor = Xamarin.Forms.Color.DarkRed;
            }
            else
            {
                Lbl_EmailVerified.Text = "True";
                Btn_SendVerify.IsVisible = false;

            }
        }

        /// <summary>
        /// Built by SaveLang, but given to AppResources only after the server accepts the change.
        /// </summary>
        private CultureInfo culture;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void Btn_ChangePassword_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new usersetting.ChangePassword());
        }

        private void Btn_EditInfo_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new usersetting.editinfo());
        }

        private async void Btn_En_Tapped(object sender, EventArgs e)
        {
            await SaveLang("en");
        }

        private async void Btn_Ar_Tapped(object sender, EventArgs e)
        {
            await SaveLang("ar");
        }

        /// <summary>
        /// The two language buttons pass only "en" or "ar". The culture is built before the
        /// connectivity check, and nothing changes locally unless the PUT succeeds.
        /// </summary>
        public async Task SaveLang(string lang)
        {
            culture = new CultureInfo(lang);

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // The body carries no data. The email and language travel in the query string.
                var json = JsonConvert.SerializeObject("");
                HttpContent content = new StringContent(json);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpClient httpClient = new HttpClient();
                try
                {
                    // The email is escaped and a null email is sent as empty. lang is appended as
                    // given.
                    var response = await httpClient.PutAsync(Settings.WebsiteUrl + "user/changelanguage?email="
                                           + Uri.EscapeDataString(Settings.Email ?? "") + "&language=" + lang, content);

                    // Only a success status updates AppResources.Culture and Settings.Language.
                    // The alert joins the editssaved and pleaserestart texts into one message.
                    if (response.IsSuccessStatusCode)
                    {
                        AppResources.Culture = culture;
                        Settings.Language = lang;
                        await DisplayAlert(AppResources.success, AppResources.editssaved + AppResources.pleaserestart, AppResources.ok);

                    }
                    else
                    {
                        await DisplayAlert(AppResources.notsaved, AppResources.errorsavingdata, AppResources.ok);
                    }
                }
                catch
                {
                    await DisplayAlert(AppResources.notsaved, AppResources.errorsavingdata, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.nointernetconnection,
                       AppResources.pleaseconnecttry, AppResources.ok);
            }
        }

        /// <summary>
        /// Each theme handler acts only when its own button ends up checked, since CheckedChanged
        /// also fires on unchecking.
        /// </summary>
        private void RadioTheme_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value) return;
            // This handler and the Light and Dark ones differ only in the stored name, which must
            // match a case in the constructor's switch for the button to be checked next time.
            Settings.AppTheme = "Default";
            TheTheme.SetTheme();
        }

        private void RadioTheme_Light_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value) return;
            Settings.AppTheme = "Light";
            TheTheme.SetTheme();
        }

        private void RadioTheme_Dark_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!e.Value) return;
            Settings.AppTheme = "Dark";
            TheTheme.SetTheme();
        }

        private async void Btn_SendVerify_Clicked(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var json = JsonConvert.SerializeObject("");
                HttpContent content = new StringContent(json);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpClient httpClient = new HttpClient();
                try
                {
                    // Only the user id is sent. A success status means the server accepted the
                    // request, and the alert reports the email as sent.
                    var resp = await httpClient.GetAsync(Settings.WebsiteUrl + "user/mailverify?userid=" + Settings.UserID);

                    if (resp.IsSuccessStatusCode)
                    {
                        await DisplayAlert(AppResources.emailsent, AppResources.verificationmailsent, AppResources.ok);
                    }
                    else
                    {
                        await DisplayAlert(AppResources.emailnotsent, AppResources.emailnotsentdetails, AppResources.ok);
                    }
                }
                catch
                {
                    await DisplayAlert(AppResources.emailnotsent, AppResources.emailnotsentdetails, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.nointernetconnection,
                  AppResources.pleaseconnecttry, AppResources.ok);
            }
        }
    }
}
