/*
 * Shows one contact's card on a page, loaded either from the server by card id or, for a manually
 * added connection, from the local store first and from the server only when nothing is stored
 * there. OnAppearing picks the path from IsManual. Each fetch method deserializes JSON, passes the
 * model to ShowFields or ShowFieldsManual, and then saves it through SaveLocalCode. The show
 * methods fill the labels that the tap handlers later read for mailing, dialing, browsing, sharing
 * and saving to the phone.
 */
using Connect.Helpers;
using Connect.Models;
using Connect.Resources;
using Newtonsoft.Json;
using Plugin.Media;
using Rg.Plugins.Popup.Services;
using SQLite;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPage : ContentPage
    {
        /// <summary>
        /// Key for every load: sent as cardid to the card endpoint, as refkey to the manual
        /// endpoint, and used for the local manual lookup.
        /// </summary>
        public string Card_Id;
        /// <summary>
        /// Source handed to the full-size image popup; ShowFields sets it to the card image or to
        /// "defaultimg".
        /// </summary>
        public string ProfileImgSrc;
        readonly AdsClass AdsClass = new AdsClass();
        readonly SaveLocalCode localCode = new SaveLocalCode();
        /// <summary>
        /// Chooses the loading path in OnAppearing: false fetches a card from the server, true uses
        /// a manual connection.
        /// </summary>
        public bool IsManual = false;
        public ContactPage(string cardid, bool Ismanual = false)
        {
            Card_Id = cardid;
            IsManual = Ismanual;
            InitializeComponent();

            //advertisment
            var ads = AdsClass.GetAdId();
            // The banner gets the id from GetAdId when an ad should show; otherwise it is hidden
            // and keeps no id.
            if (ads.ShowAd)
            {
                myAds.AdsId = ads.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }
        }

        /// <summary>
        /// Runs on every appearance, so a server card is fetched again each time the page comes
        /// back into view. A manual connection uses its stored copy whenever one exists.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!IsManual)
                await GetContactData();
            else
            {
                // A null result means this manual connection was never stored locally, so it must
                // come from the server.
                var card = localCode.GetConnectionManual(Card_Id);
                if (card == null)
                {
                    await GetManualContactData();
                }
                else
                {
                    ShowFieldsManual(card);
                }
            }
        }


        private async void Btn_Email_Clicked(object sender, EventArgs e)
        {
            // Opens a mail draft with an empty subject, a body from resources, and the shown email
            // as the only recipient.
            await Email.ComposeAsync("", AppResources.sentfromconnect, new string[] { Lbl_EmailValue.Text });
        }

        private async void Btn_Mobile1_Clicked(object sender, EventArgs e)
        {
            // Nudges the button 10 units right and down and back, 125 ms each way; the dialer
            // opens only after both moves finish.
            await Btn_Mobile1.TranslateTo(10, 10, 125);
            await Btn_Mobile1.TranslateTo(0, 0, 125);

            PhoneDialer.Open(Lbl_Mobile1Value.Text);
        }


        /// <summary>
        /// Same animation and dial flow as the first mobile button, using the second number's
        /// label.
        /// </summary>
        private async void Btn_Mobile2_Clicked(object sender, EventArgs e)
        {
            await Btn_Mobile2.TranslateTo(10, 10, 125);
            await Btn_Mobile2.TranslateTo(0, 0, 125);

            PhoneDialer.Open(Lbl_Mobile2Value.Text);
        }


        private async void Btn_Website_Clicked(object sender, EventArgs e)
        {

            string website = Lbl_WebsiteValue.Text;
            if (website.Contains("http://") || website.Contains("https://"))
            {
                await Browser.OpenAsync(Lbl_WebsiteValue.Text);

            }
            else
            {
                await Browser.OpenAsync("http://" + Lbl_WebsiteValue.Text);
            }
        }


        private async void Btn_Share_Click(object sender, EventArgs e)
        {
            // Dims the button to half opacity and back before the share sheet opens.
            await Btn_Share.FadeTo(0.5);
            await Btn_Share.FadeTo(1);
            // Shares what the labels show; ShareContact drops any value that is null or empty.
            await ShareContact(Lbl_Name.Text, Lbl_Mobile1Value.Text, Lbl_Mobile2Value.Text, Lbl_EmailValue.Text, Lbl_CompanyValue.Text, Lbl_AddressValue.Text, Lbl_WebsiteValue.Text);
        }

        /// <summary>
        /// Shares a card as text; the Card page shares the user's own card through it too.
        /// </summary>
        internal static async Task ShareContact(string name, string mobile1, string mobile2, string email, string company, string address, string website)
        {
            // The name line is always written, even when empty; each other value adds its own
            // line, in this fixed order, only when non-empty. For name "Ann", mobile1 "123" and
            // nothing else, the result is two lines: the name label with "Ann", then the
            // first-mobile label with "123".
            string text = $"{AppResources.name}: {name}";
            if (!string.IsNullOrEmpty(mobile1))
            {
                text += Environment.NewLine + AppResources.mobile1 + $": {mobile1}";
            }

            if (!string.IsNullOrEmpty(mobile2))
            {
                text += Environment.NewLine + AppResources.mobile2 + $": {mobile2}";
            }

            if (!string.IsNullOrEmpty(email))
            {
                text += Environment.NewLine + AppResources.emailplaceholder + $": {email}";

            }

            if (!string.IsNullOrEmpty(company))
            {
                text += Environment.NewLine + AppResources.companyname + $": {company}";

            }

            if (!string.IsNullOrEmpty(address))
            {
                text += Environment.NewLine + AppResources.address + $": {address}";

            }

            if (!string.IsNullOrEmpty(website))
            {
                text += Environment.NewLine + AppResources.website + $": {website}";

            }

            // The system share sheet gets the built text, with a resource string as its title.
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = text,
                Title = AppResources.sharedcontact
            });
        }

        /// <summary>
        /// Fetches a card from the server only when the device reports internet access. On success
        /// it shows the card and then stores it. Any failure shows an error alert, and being
        /// offline shows a no-connection alert. In every case the loading animation is hidden at
        /// the end.
        /// </summary>
        private async Task GetContactData()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    HttpClient client = new HttpClient();
                    // The URL takes the form WebsiteUrl + "card/get?cardid=42&userid=7" for card
                    // 42 and user 7.
                    var response = await client.GetStringAsync(Settings.WebsiteUrl + "card/get?cardid=" + Card_Id + "&userid=" + (Settings.UserID).ToString());
                    var card = JsonConvert.DeserializeObject<CardModel>(response);

                    // A null result, for example a body of "null", shows nothing and raises no
                    // alert.
                    if (card != null)
                    {
                        ShowFields(card);
                        // The card is stored only after it has been displayed, so an exception in
                        // ShowFields skips the save and goes to the error alert.
                        localCode.SaveCard(card);
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert(AppResources.erroroccured, AppResources.errorloadingdata, AppResources.ok);

                }

            }
            else
            {
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);

            }
            // Reached after each branch, so the spinner never stays up once the request ends.
            lottieanim.IsVisible = false;
        }




        /// <summary>
        /// Puts a server card on screen. Each optional row is only switched on here when its value
        /// is non-empty, never switched off. The overview and the extras list exist on this path
        /// alone, and the cover gradient is applied last.
        /// </summary>
        public void ShowFields(CardModel card)
        {
            OuterFrame.IsVisible = true;

            this.Title = card.UserName;
            Lbl_Name.Text = card.UserName;
            Lbl_Title.Text = card.JobTitle;


            if (!string.IsNullOrEmpty(card.Company))
            {
                Lbl_CompanyTitle.IsVisible = true;
                Lbl_CompanyValue.IsVisible = true;
                Ln_Company.IsVisible = true;
                Lbl_CompanyValue.Text = card.Company;
            }

            if (!string.IsNullOrEmpty(card.Email))
            {
                Lbl_EmailTitle.IsVisible = true;
                Lbl_EmailValue.IsVisible = true;
                Ln_Email.IsVisible = true;
                Btn_Email.IsVisible = true;
                Lbl_EmailValue.Text = card.Email;
            }

            if (!string.IsNullOrEmpty(card.Mobile1))
            {
                Lbl_Mobile1Title.IsVisible = true;
                Lbl_Mobile1Value.IsVisible = true;
                Ln_Mobile1.IsVisible = true;
                Btn_Mobile1.IsVisible = true;
                Lbl_Mobile1Value.Text = card.Mobile1;
            }

            if (!string.IsNullOrEmpty(card.Mobile2))
            {
                Lbl_Mobile2title.IsVisible = true;
                Lbl_Mobile2Value.IsVisible = true;
                Ln_Mobile2.IsVisible = true;
                Btn_Mobile2.IsVisible = true;
                Lbl_Mobile2Value.Text = card.Mobile2;
            }

            if (!string.IsNullOrEmpty(card.Address))
            {
                Lbl_AddressTitle.IsVisible = true;
                Lbl_AddressValue.IsVisible = true;
                Ln_Address.IsVisible = true;
                Lbl_AddressValue.Text = card.Address;
            }

            if (!string.IsNullOrEmpty(card.Website))
            {
                Lbl_WebsiteTitle.IsVisible = true;
                Lbl_WebsiteValue.IsVisible = true;
                Ln_Website.IsVisible = true;
                Btn_Website.IsVisible = true;
                Lbl_WebsiteValue.Text = card.Website;
            }

            if (!string.IsNullOrEmpty(card.OverView))
            {
                Lbl_OverViewValue.Text = card.OverView;
                Lbl_OverViewTitle.IsVisible = true;
                Lbl_OverViewValue.IsVisible = true;
                Ln_OverView.IsVisible = true;
            }

            // Each extra gets 90 units of height, so three extras give 270. CardExtras is
            // dereferenced here and must not be null.
            LV_Extras.ItemsSource = card.CardExtras;
            LV_Extras.HeightRequest = card.CardExtras.Count * 90;

            // With no image URL, both the shown image and the popup source fall back to the
            // bundled "defaultimg".
            if (string.IsNullOrEmpty(card.Img))
            {
                Img_Contact.Source = "defaultimg";

                ProfileImgSrc = "defaultimg";
            }
            else
            {
                Img_Contact.Source = card.Img;
                ProfileImgSrc = card.Img;
            }
            lottieanim.IsVisible = false;
            MainGrid.IsVisible = true;

            SetCoverColor(card.ColorTheme);
        }


        private async void ProfileImg_Tapped(object sender, EventArgs e)
        {
            // Shows the current profile image source full size in a popup on top of this page.
            await PopupNavigation.Instance.PushAsync(new ImageView(ProfileImgSrc));
        }

        /// <summary>
        /// Looks up the first locally stored theme whose name matches and paints the main frame
        /// with a three-stop diagonal gradient built from it. The lookup result is dereferenced, so
        /// a matching theme row is required. The connection is disposed when the block ends.
        /// </summary>
        public void SetCoverColor(string themeName)
        {
            using (var conn = new SQLiteConnection(App.DBLocation))
            {
                ColorThemesModel themeColor = conn.Table<ColorThemesModel>().Where(p => p.ThemeName == themeName).FirstOrDefault();
                // Relative coordinates run from bottom-left (0,1) to top-right (1,0). The light
                // color sits at offset 0, the middle color at 0.5 and the dark color at 1.
                var startPoint = new Xamarin.Forms.Point(0, 1);
                var endPoint = new Xamarin.Forms.Point(1, 0);

                var gradientBrush = new LinearGradientBrush
                {
                    StartPoint = startPoint,
                    EndPoint = endPoint,
                };
                gradientBrush.GradientStops.Add(new GradientStop { Offset = 0.0f, Color = Color.FromHex(themeColor.ColorLight) });
                gradientBrush.GradientStops.Add(new GradientStop { Offset = 0.5f, Color = Color.FromHex(themeColor.ColorMiddle) });
                gradientBrush.GradientStops.Add(new GradientStop { Offset = 1.0f, Color = Color.FromHex(themeColor.ColorDark) });
                MainFrame.Background = gradientBrush;
            }
        }

        /// <summary>
        /// Fetches a manual connection by its reference key. A null result or any exception shows a
        /// not-found alert and pops this page off the stack. Being offline only shows the
        /// no-connection alert and leaves the page open.
        /// </summary>
        private async Task GetManualContactData()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    HttpClient client = new HttpClient();
                    var response = await client.GetStringAsync(Settings.WebsiteUrl + "connection/manual?refkey=" + Card_Id);
                    var manualModel = JsonConvert.DeserializeObject<ConnectionManualModel>(response);

                    if (manualModel != null)
                    {
                        ShowFieldsManual(manualModel);
                        // Once it is stored, later appearances find it in OnAppearing and skip the
                        // network.
                        localCode.SaveConnectionManual(manualModel);
                    }
                    else
                    {
                        await DisplayAlert(AppResources.connectionnotfound, AppResources.pleasetryagainorchecklater, AppResources.ok);
                        await Navigation.PopAsync();
                    }

                }
                catch
                {
                    await DisplayAlert(AppResources.connectionnotfound, AppResources.pleasetryagainorchecklater, AppResources.ok);
                    await Navigation.PopAsync();
                }

            }
            else
            {
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);

            }
            lottieanim.IsVisible = false;
        }

        /// <summary>
        /// Shows a manual connection the same way ShowFields shows a card, minus the overview, the
        /// extras list and the cover gradient. ProfileImgSrc changes only when the model has an
        /// image.
        /// </summary>
        public void ShowFieldsManual(ConnectionManualModel manualModel)
        {
            OuterFrame.IsVisible = true;
            this.Title = manualModel.UserName;
            Lbl_Name.Text = manualModel.UserName;
            Lbl_Title.Text = manualModel.JobTitle;


            if (!string.IsNullOrEmpty(manualModel.Company))
            {
                Lbl_CompanyTitle.IsVisible = true;
                Lbl_CompanyValue.IsVisible = true;
                Ln_Company.IsVisible = true;
                Lbl_CompanyValue.Text = manualModel.Company;
            }

            if (!string.IsNullOrEmpty(manualModel.Email))
            {
                Lbl_EmailTitle.IsVisible = true;
                Lbl_EmailValue.IsVisible = true;
                Ln_Email.IsVisible = true;
                Btn_Email.IsVisible = true;
                Lbl_EmailValue.Text = manualModel.Email;
            }

            if (!string.IsNullOrEmpty(manualModel.Mobile1))
            {
                Lbl_Mobile1Title.IsVisible = true;
                Lbl_Mobile1Value.IsVisible = true;
                Ln_Mobile1.IsVisible = true;
                Btn_Mobile1.IsVisible = true;
                Lbl_Mobile1Value.Text = manualModel.Mobile1;
            }

            if (!string.IsNullOrEmpty(manualModel.Mobile2))
            {
                Lbl_Mobile2title.IsVisible = true;
                Lbl_Mobile2Value.IsVisible = true;
                Ln_Mobile2.IsVisible = true;
                Btn_Mobile2.IsVisible = true;
                Lbl_Mobile2Value.Text = manualModel.Mobile2;
            }

            if (!string.IsNullOrEmpty(manualModel.Address))
            {
                Lbl_AddressTitle.IsVisible = true;
                Lbl_AddressValue.IsVisible = true;
                Ln_Address.IsVisible = true;
                Lbl_AddressValue.Text = manualModel.Address;
            }

            if (!string.IsNullOrEmpty(manualModel.Website))
            {
                Lbl_WebsiteTitle.IsVisible = true;
                Lbl_WebsiteValue.IsVisible = true;
                Ln_Website.IsVisible = true;
                Btn_Website.IsVisible = true;
                Lbl_WebsiteValue.Text = manualModel.Website;
            }


            if (string.IsNullOrEmpty(manualModel.Img))
            {
                Img_Contact.Source = "defaultimg";
            }
            else
            {
                Img_Contact.Source = manualModel.Img;
                ProfileImgSrc = manualModel.Img;
            }
            lottieanim.IsVisible = false;
            MainGrid.IsVisible = true;
        }


        private async void LV_Extras_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var cardextra = e.SelectedItem as CardExtraModel;
            // A cleared selection raises this with no item.
            if (cardextra == null)
                return;
            string website = cardextra.Value;
            if (website.Contains("http://") || website.Contains("https://"))
            {
                await Browser.OpenAsync(website);

            }
            else
            {
                await Browser.OpenAsync("http://" + website);
            }
        }

        /// <summary>
        /// Passes only the name, the first mobile number and the email. The null-conditional call
        /// means nothing happens when no platform implementation of IPhoneContacts is registered
        /// with DependencyService.
        /// </summary>
        private void Btn_Save_Clicked(object sender, EventArgs e)
        {
            // Saves the contact on screen into the phone's own contacts.
            DependencyService.Get<IPhoneContacts>()?.SaveContact(Lbl_Name.Text, Lbl_Mobile1Value.Text, Lbl_EmailValue.Text);
        }
    }
}
