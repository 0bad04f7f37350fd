/*
 * Runs the page that shows one card. On each appearing it loads the card from the server by
 * Card_Id, fills the labels and extras list, and stores the card with SaveLocalCode. Three views
 * share the screen: MainStack with the details, ConnectFrame with this card's QR code and the
 * scanner, and ConnectedFrame after a scan has linked the two cards. Each handler hides one view
 * and shows another, and GetCardData keeps MainStack hidden while either panel is open. A scan
 * posts the card pair to connection/connect and, on success, records the scanned id in
 * ConnectedCardId.
 */
using Connect.Helpers;
using Connect.Models;
using Connect.Resources;
using Newtonsoft.Json;
using QRCoder;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Connect.Views
{
    public partial class Card
    {
        /// <summary>
        /// Server id of the shown card; it is also the text of the card's QR code.
        /// </summary>
        public string Card_Id;
        /// <summary>
        /// Holds the image that is on screen, or the bundled "defaultimg" when the card has none;
        /// the full-size popup opens the same value. It stays null until the first successful load.
        /// </summary>
        public string ProfileImgSrc;
        /// <summary>
        /// The card read from the last scan, opened by the view connection button.
        /// </summary>
        public string ConnectedCardId;
        readonly AdsClass AdsClass = new AdsClass();
        readonly SaveLocalCode localCode = new SaveLocalCode();

        /// <summary>
        /// Card_Id is set before InitializeComponent, but the card itself is loaded only in
        /// OnAppearing.
        /// </summary>
        public Card(string cardId, bool isLiked)
        {
            Card_Id = cardId;
            InitializeComponent();

            //advertisment
            var ads = AdsClass.GetAdId();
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
        /// Runs on every appearing, so after EditCard is closed the page shows the edited card.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await GetCardData();
        }

        /// <summary>
        /// Works only with internet. Without it, or when the request or the filling of the page
        /// throws, it shows an alert and leaves the labels as they were. On every path it hides the
        /// loading animation at the end.
        /// </summary>
        private async Task GetCardData()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    HttpClient client = new HttpClient();
                    // The reply is the CardModel JSON for this id; the user's id is sent along in
                    // the query.
                    var response = await client.GetStringAsync(Settings.WebsiteUrl + "card/get?cardid=" + Card_Id + "&userid=" + (Settings.UserID).ToString());
                    var card = JsonConvert.DeserializeObject<CardModel>(response);
                    // A reply body of "null" deserializes to null and leaves the page unchanged,
                    // without any alert.
                    if (card != null)
                    {
                        Title = card.UserName;
                        Lbl_Name.Text = card.UserName;
                        Lbl_Title.Text = card.JobTitle;
                        Lbl_CompanyName.Text = card.Company;
                        Lbl_Email.Text = card.Email;
                        Lbl_Mobile1.Text = card.Mobile1;
                        Lbl_Mobile2.Text = card.Mobile2;
                        Lbl_Address.Text = card.Address;
                        Lbl_Website.Text = card.Website;
                        Lbl_Overview.Text = card.OverView;
                        LV_Extras.ItemsSource = card.CardExtras;
                        // Each extra gets 90 units, so three extras make the list 270 tall.
                        LV_Extras.HeightRequest = card.CardExtras.Count * 90;
                        // An empty or missing image falls back to the bundled defaultimg.
                        ProfileImgSrc = string.IsNullOrEmpty(card.Img) ? "defaultimg" : card.Img;
                        Img_Contact.Source = ProfileImgSrc;
                        // Back from a connection or a manual one, the open panel stays alone on screen.
                        MainStack.IsVisible = !ConnectFrame.IsVisible && !ConnectedFrame.IsVisible;
                        // The card is saved only after it has loaded and been shown, so the local
                        // copy matches what the server last returned.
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
            // Reached after a load and after either alert, so the animation does not stay on
            // screen once the page is usable.
            lottieanim.IsVisible = false;
        }

        private async void ProfileImg_Tapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new ImageView(ProfileImgSrc));
        }

        private async void Btn_Share_Clicked(object sender, EventArgs e)
        {
            // Fading out to half opacity and back finishes before the share sheet opens.
            await Btn_Share.FadeTo(0.5);
            await Btn_Share.FadeTo(1);

            // Shares what the labels currently show, which is the text from the last successful
            // load.
            await ContactPage.ShareContact(Lbl_Name.Text, Lbl_Mobile1.Text, Lbl_Mobile2.Text, Lbl_Email.Text, Lbl_CompanyName.Text, Lbl_Address.Text, Lbl_Website.Text);
        }

        private async void Btn_Edit_Clicked(object sender, EventArgs e)
        {
            // The edits show up here when OnAppearing reloads the card on return.
            await Navigation.PushAsync(new EditCard(Card_Id));
        }

        /// <summary>
        /// Shows the connect panel with this card's id as a QR code, for the other phone to scan.
        /// </summary>
        private void Btn_Connect_Clicked(object sender, EventArgs e)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            // ECC level Q lets about a quarter of the code be damaged and still scan.
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(Card_Id, QRCodeGenerator.ECCLevel.Q);
            // Draws each QR module as 20 pixels in the PNG.
            byte[] qrCodeBytes = new PngByteQRCode(qrCodeData).GetGraphic(20);
            // The lambda makes a new stream from the same bytes each time the image source reads
            // it.
            QRCodeImage2.Source = ImageSource.FromStream(() => new MemoryStream(qrCodeBytes));
            MainStack.IsVisible = false;
            ConnectFrame.IsVisible = true;
        }

        private void Btn_Scan_Clicked(object sender, EventArgs e)
        {
            // The scanner runs until a code is read or Btn_CancelConnect stops it.
            QRScanner.IsVisible = true;
            QRScanner.IsScanning = true;
        }

        private void QRScanner_OnScanResult(ZXing.Result result)
        {
            // Stopped at once, so one code makes one connection.
            QRScanner.IsScanning = false;
            // The rest is posted to the main thread, where the frames can change and alerts can
            // show.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    HttpClient httpClient = new HttpClient();
                    // The scanned text is taken as the other card's id: this card goes in as
                    // cardid and the scanned one as contactcardid.
                    string URL = Settings.WebsiteUrl + "connection/connect?cardid=" + Card_Id + "&contactcardid=" + result.Text + "&userid=" + Settings.UserID.ToString();
                    try
                    {
                        // The POST body is empty; the request is carried entirely in the query
                        // string.
                        HttpResponseMessage response = await httpClient.PostAsync(URL, new StringContent(""));
                        // Only 200 counts as connected. 400 means the scanned card is unknown; any
                        // other code, or an exception, gives the generic save error.
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // Set only on a 200 reply, so after a failed scan the button still
                            // opens the last card that connected.
                            ConnectedCardId = result.Text;
                            QRScanner.IsVisible = false;
                            ConnectFrame.IsVisible = false;
                            ConnectedFrame.IsVisible = true;
                        }
                        else if (response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            // After any failure the scanner stays visible but stopped; Btn_Scan
                            // starts it again.
                            await DisplayAlert(AppResources.cardnotfound, AppResources.selectedcardnotexist, AppResources.ok);
                        }
                        else
                        {
                            await DisplayAlert(AppResources.erroroccured, AppResources.errorsavingdata, AppResources.ok);
                        }
                    }
                    catch
                    {
                        await DisplayAlert(AppResources.erroroccured, AppResources.errorsavingdata, AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
                }
            });
        }

        private async void Btn_ViewConn_Clicked(object sender, EventArgs e)
        {
            // Before any successful scan ConnectedCardId is null, and ContactPage receives that
            // null.
            await Navigation.PushAsync(new ContactPage(ConnectedCardId, false));
        }

        /// <summary>
        /// An empty key makes EditManual build a new manual connection for this card.
        /// </summary>
        private async void Btn_ManualCon_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new EditManual("", Card_Id));
        }

        private void Btn_CancelConnect_Clicked(object sender, EventArgs e)
        {
            // Stops scanning before hiding the scanner, then returns from the QR panel to the
            // details.
            QRScanner.IsScanning = false;
            QRScanner.IsVisible = false;
            ConnectFrame.IsVisible = false;
            MainStack.IsVisible = true;
        }

        private void Btn_Close_Clicked(object sender, EventArgs e)
        {
            // Returns to the details after a connection; ConnectedCardId keeps its value for a
            // later view.
            ConnectedFrame.IsVisible = false;
            MainStack.IsVisible = true;
        }
    }
}
