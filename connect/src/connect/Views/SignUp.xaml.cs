/*
 * Shows a sign-up form, checks its input, posts it as JSON to the server's registration endpoint
 * and, on success, saves the returned ids and default account flags in Settings before pushing a
 * success page. The constructor sets up the ad banner, fills the "how did you hear" picker and
 * starts a location lookup that later writes Lat and Long. OnAppearing fills the country picker
 * each time the page is shown. BtnSignUp_Clicked hides the form behind an animation, runs its
 * checks, calls RegisterAsync and then shows the form again. RegisterAsync reads both pickers'
 * selected items, so it relies on the click handler having already confirmed that each has a
 * selection.
 */
using Connect.Helpers;
using Connect.Models;
using Connect.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUp : ContentPage
    {
        /// <summary>
        /// Lat and Long are written by GetLocation. They stay 0 until the lookup finishes, or for
        /// good if it fails, and RegisterAsync sends whatever they hold at that moment.
        /// </summary>
        public float Lat;
        public float Long;

        private readonly AdsClass AdsClass = new AdsClass();
        public SignUp()
        {
            InitializeComponent();

            // When the ad settings say not to show an ad, the banner is hidden instead of being
            // given an id.
            var ad = AdsClass.GetAdId();
            if (ad.ShowAd)
            {
                myAds.AdsId = ad.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }

            Addhowknow();

            // GetLocation is async void, so the constructor does not wait for it, and the user can
            // register before any coordinates arrive.
            GetLocation();
           
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PC_Countries.ItemsSource = GetCountryInfo();
        }

        /// <summary>
        /// Picker_How_SelectedIndexChanged matches the friend entry by its text, so that entry must
        /// stay exactly AppResources.friend.
        /// </summary>
        private void Addhowknow() //add how pickerItems
        {
            Picker_How.Items.Clear();

            Picker_How.Items.Add(AppResources.search);
            Picker_How.Items.Add(AppResources.ads);
            Picker_How.Items.Add(AppResources.socialmedia);
            Picker_How.Items.Add(AppResources.friend);
        }

        private async void GetLocation()
        {
            try
            {
                // The cached position is tried first. A fresh medium-accuracy fix is requested
                // only when there is no cached one, and any exception from either call ends in the
                // catch, which sets both coordinates to 0.
                Location location = await Geolocation.GetLastKnownLocationAsync();
                if (location == null)
                {
                    location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
                }

                Lat = (float)location.Latitude;
                Long = (float)location.Longitude;
            }
            catch
            {
                //can't get location
                Lat = 0;
                Long = 0;
            }

        }

        private async void BtnSignUp_Clicked(object sender, EventArgs e)
        {
            // The form stays hidden for the whole handler. The three lines at the end undo this
            // after every path, whether it ended in an alert, a failed registration or navigation.
            animation.IsVisible = true;
            animation.AutoPlay = true;
            StackMain.IsVisible = false;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // The password must be non-empty and equal to its confirmation. After that the
                // friend code, country and source are checked in order, and the first failure
                // shows its alert and skips the rest.
                if (!string.IsNullOrEmpty(TB_Password.Text) && TB_Password.Text == TB_ConfirmPassword.Text)
                {
                    // The friend code box is visible only while the friend source is selected, so
                    // the code is required only in that case.
                    if (TB_FriendCode.IsVisible && string.IsNullOrEmpty(TB_FriendCode.Text))
                    {
                        await DisplayAlert(AppResources.incompletedata, AppResources.pleasefilltocomplete, AppResources.ok);
                    }
                    else if (PC_Countries.SelectedIndex == -1)
                    {
                        //no country selected!
                        await DisplayAlert(AppResources.nocountryselected, AppResources.pleaseselectyourcountry, AppResources.ok);
                    }
                    else if (Picker_How.SelectedIndex == -1)
                    {
                        //all fields are required!
                        await DisplayAlert(AppResources.pleasecompletedata, AppResources.pleasecompletedatatoproceed, AppResources.ok);
                    }
                    else
                    {
                        // Navigation happens only on success. RegisterAsync shows the failure alerts,
                        // and the catch shows one when the request throws.
                        try
                        {
                            if (await RegisterAsync())
                            {
                                await Navigation.PushAsync(new SignupSuccess());
                            }
                        }
                        catch
                        {
                            await DisplayAlert(AppResources.notregistered, AppResources.errortryagain, AppResources.ok);
                        }
                    }

                }
                else
                {
                    await DisplayAlert(AppResources.incorrectpass, AppResources.passnotidentical, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
            }

            animation.IsVisible = false;
            animation.AutoPlay = false;
            StackMain.IsVisible = true;

        }

        private void BtnSignin_Clicked(object sender, EventArgs e)
        {
            // Pops this page off the navigation stack and returns to the page that pushed it.
            Navigation.PopAsync();
        }


        //register connect
        public async Task<bool> RegisterAsync()
        {
            var httpClient = new HttpClient();
            // AffKey is sent from the friend code box even when the box is hidden, so text typed
            // there before the source was changed is still included.
            var json = JsonConvert.SerializeObject(new RegisterModel
            {
                Firstname = TB_FName.Text,
                Lastname = TB_Lname.Text,
                Email = TB_Email.Text,
                Password = TB_Password.Text,
                Mobile = TB_Mobile.Text,
                Language = Settings.Language,
                AffKey = TB_FriendCode.Text,
                Platform = Xamarin.Essentials.DeviceInfo.Platform.ToString(),
                DeviceName = Xamarin.Essentials.DeviceInfo.Name,
                OSVersion = Xamarin.Essentials.DeviceInfo.VersionString,
                Latitude = Lat,
                Longitude = Long,
                Country = PC_Countries.SelectedItem.ToString(),
                HowKnown = Picker_How.SelectedItem.ToString(),
                AppTheme = Settings.AppTheme
            });
            var url = Settings.WebsiteUrl + "user/register";
            HttpContent content = new StringContent(json, Encoding.UTF8, "application/json");
            // This replaces the header that StringContent created, so the request is sent as plain
            // application/json with no charset parameter.
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            var webResponse = await httpClient.PostAsync(url, content);
            // The body is parsed before the status is checked, but the parsed reply is used only
            // when the status is 200.
            var registerReply = JsonConvert.DeserializeObject<RegisterReplyModel>(webResponse.Content.ReadAsStringAsync().Result);
            if (webResponse.StatusCode == HttpStatusCode.OK)
            {
                if (registerReply.IsRegistered)
                {
                    // Storing the credentials, the returned user id and the referral key leaves
                    // the app signed in after registration. The flags below mark the account as
                    // personal, with edits, adding cards and deleting connections allowed, and its
                    // mail not yet verified.
                    Settings.Email = TB_Email.Text;
                    Settings.Password = TB_Password.Text;
                    Settings.UserID = registerReply.UserId;
                    Settings.RefKey = registerReply.Ref_Key;
                    DateTime date = DateTime.UtcNow;
                    //Date is always UTC time so we have to add two hours to add Greece Time +2
                    date = date.AddHours(2);
                    // AddMonths moves to the last valid day when needed, so a start on the 31st of
                    // a month ends on the last day of a shorter target month.
                    Settings.SubscriptionEndDate = date.AddMonths(6);
                    Settings.Mobile = TB_Mobile.Text;
                    Settings.Language = Settings.Language;
                    Settings.FirstName = TB_FName.Text;
                    Settings.LastName = TB_Lname.Text;
                    Settings.IsCompanyAccount = false;
                    Settings.IsEditsAllowed = true;
                    Settings.IsAddCardAllowed = true;
                    Settings.IsDelConnAllowed = true;
                    Settings.MailVerified = false;
                    return true;
                }
                else
                {
                    // Accepting the sign-in offer pops this page. RegisterAsync returns false
                    // either way, so the caller never pushes the success page here.
                    if (registerReply.EmailExist)
                    {
                        var result = await DisplayAlert(AppResources.emailregistered, AppResources.singininstead, AppResources.signin, AppResources.cancel);
                        if (result)
                        {
                            await Navigation.PopAsync();
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.notregistered, AppResources.errortryagain, AppResources.ok);
                    }
                }
            }
            else
            {
                await DisplayAlert(AppResources.notregistered, AppResources.errortryagain, AppResources.ok);
            }
            return false;
        }

        private void Picker_How_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The source is recognised by the item's display text, not by its position in the
            // picker.
            if (Picker_How.Items[Picker_How.SelectedIndex] == AppResources.friend)
            {
                TB_FriendCode.IsVisible = true;
            }
            else
            {
                TB_FriendCode.IsVisible = false;
            }
        }

        public List<string> GetCountryInfo()
        {
            List<string> countries = new List<string>();

            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

            foreach (CultureInfo culture in cultures)
            {
                // here we get Culture info with Country Code and Name
                RegionInfo regionInfo = new RegionInfo(culture.Name);

                if (!countries.Contains(regionInfo.EnglishName))
                {
                    // here we add country name in our list collection
                    countries.Add(regionInfo.EnglishName);
                    // Sorting after each new name keeps the list in alphabetical order by English
                    // name.
                    countries.Sort();
                }

            }
            //return list with country name
            return countries;
        }

        private async void Lbl_Privacy_Tapped(object sender, EventArgs e)
        {
            // Opens the privacy policy in the system's preferred browser view.
            await Browser.OpenAsync("https://vendor.example/privacy-policy", BrowserLaunchMode.SystemPreferred);
        }
    }
}
