/*
 * Sign-in page that fills in the saved email and password, checks connectivity and input, then
 * sends the credentials with device details to the server. On success it stores the returned
 * profile in Settings and swaps the app's root page for the shell. The click handler runs
 * LoginAsync and turns any exception from it into a generic error alert. The constructor decides
 * whether the ad banner is shown.
 */
using Connect.Helpers;
using Connect.Models;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignIn : ContentPage
    {
        AdsClass AdsClass = new AdsClass();
        public SignIn()
        {
            InitializeComponent();

            // When ShowAd is false, the banner is hidden instead of being left without an ad id.
            var ad = AdsClass.GetAdId();
            if (ad.ShowAd)
            {
                myAds.AdsId = ad.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }

            // LoginAsync writes these same settings after a successful login, so a returning user
            // sees the last credentials that worked.
            TB_Email.Text = Settings.Email;
            TB_password.Text = Settings.Password;
        }

        private async void BtnSignIn_Clicked(object sender, EventArgs e)
        {
            // The spinner stays on across every await below and is turned off after all branches,
            // because the catch swallows any exception from LoginAsync.
            activityind.IsRunning = true;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // Only null or empty is rejected, so whitespace-only input still goes to the
                // server.
                if ((!string.IsNullOrEmpty(TB_Email.Text))
                    && (!string.IsNullOrEmpty(TB_password.Text)))
                {
                    try
                    {
                        await LoginAsync(TB_Email.Text, TB_password.Text);
                    }
                    catch
                    {
                        // Network failures and reply-parsing errors raised inside LoginAsync both
                        // end up here with the same message.
                        await DisplayAlert(Connect.Resources.AppResources.notloggedin, Connect.Resources.AppResources.errortryagain, Connect.Resources.AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(Connect.Resources.AppResources.fillform, Connect.Resources.AppResources.fillformmsg, Connect.Resources.AppResources.ok);
                }

            }
            else
            {
                await DisplayAlert(Connect.Resources.AppResources.nointernetconnection, Connect.Resources.AppResources.pleaseconnecttry, Connect.Resources.AppResources.ok);
            }
            activityind.IsRunning = false;
        }

        private async void BtnSignup_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SignUp());
        }

        private async void BtnForgotPass_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ForgotPassword());
        }

        /// <summary>
        /// Public and free of connectivity or empty-field checks, so a caller outside the click
        /// handler must do those itself.
        /// </summary>
        public async Task LoginAsync(string email, string password)
        {

            HttpClient client = new HttpClient();
            LoginModel login = new LoginModel()
            {
                Email = email,
                Password = password,
                Platform = DeviceInfo.Platform.ToString(),
                DeviceName = DeviceInfo.Name,
                OSVersion = DeviceInfo.VersionString
            };

            var json = JsonConvert.SerializeObject(login);
            HttpContent content = new StringContent(json);
            // StringContent defaults to text/plain, so the JSON media type is set explicitly.
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            // WebsiteUrl is joined by plain concatenation, so it must already end with a path
            // separator.
            string url = Settings.WebsiteUrl + "user/login";
            
            HttpResponseMessage response = await client.PutAsync(url, content);
            // The body is parsed whatever the status, but the reply is only consulted when the
            // status is 200.
            var loginReply = JsonConvert.DeserializeObject<LoginReplyModel>(await response.Content.ReadAsStringAsync());

            if (response.StatusCode == HttpStatusCode.OK)
            {
                // A 200 reply has three outcomes: logged in, not registered (offer sign-up), or
                // registered but refused.
                if (loginReply.IsLogged)
                {
                    // STORE USER INFO
                    Settings.Email = email;
                    Settings.Password = password;
                    Settings.UserID = loginReply.UserId;
                    Settings.FirstName = loginReply.FirstName;
                    Settings.LastName = loginReply.LastName;
                    Settings.Mobile = loginReply.Mobile;
                    Settings.RefKey = loginReply.Ref_Key;
                    Settings.SubscriptionEndDate = loginReply.SubscriptionEndDate;
                    Settings.Language = loginReply.Language;
                    Settings.IsCompanyAccount = loginReply.IsCompanyAccount;
                    Settings.IsEditsAllowed = loginReply.IsEditsAllowed;
                    Settings.IsAddCardAllowed = loginReply.IsAddCardAllowed;
                    Settings.IsDelConnAllowed = loginReply.IsDelConnAllowed;
                    Settings.MailVerified = loginReply.MailVerified;

                    // Each successful login adds one credit to the stored ConnectionCredits count.
                    Settings.ConnectionCredits = Settings.ConnectionCredits + 1;

                    // Replacing MainPage discards the navigation stack, so the user cannot
                    // navigate back to sign-in.
                    Application.Current.MainPage = new AppShell();

                }
                else if (!loginReply.IsRegistered)
                {
                    // With both accept and cancel buttons, DisplayAlert returns true only when the
                    // create button is pressed.
                    if (await DisplayAlert(Connect.Resources.AppResources.accountnotregistered, Connect.Resources.AppResources.createnewaccount, Connect.Resources.AppResources.create, Connect.Resources.AppResources.cancel))
                    {
                        await Navigation.PushAsync(new SignUp());
                    }
                }
                else
                {
                    await DisplayAlert(Connect.Resources.AppResources.notloggedin, Connect.Resources.AppResources.notloggedmsg, Connect.Resources.AppResources.ok);
                }
            }
            else
            {
                // A non-200 status gets the same message as a registered account that was refused.
                await DisplayAlert(Connect.Resources.AppResources.notloggedin, Connect.Resources.AppResources.notloggedmsg, Connect.Resources.AppResources.ok);
            }
        }

    }
}
