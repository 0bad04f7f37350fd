/*
 * Runs a page that either creates a new contact card or edits an existing one, chosen by whether
 * the card id passed in is empty. When the page appears, it paints the six colour-theme buttons
 * from the local SQLite theme table and then either shows an empty add form or fetches the card
 * from the web service into the text boxes. The extras live in two places at once: cardExtras is
 * the list serialized on save, and myExtrasList is the observable copy shown in CV_Extras, so
 * every add or remove must touch both. Saving sends the form as JSON, with PUT for edits and POST
 * for adds, and keeps a local copy only after the server reports success.
 */
using Connect.Helpers;
using Connect.Models;
using Connect.UserControls;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditCard : ContentPage
    {
        /// <summary>
        /// Supplies the banner id used in the constructor and the interstitial id shown on save.
        /// </summary>
        readonly AdsClass AdsClass = new AdsClass();
        /// <summary>
        /// An empty string marks a new card; the constructor, OnAppearing and the extras all branch
        /// on or copy this value.
        /// </summary>
        public string Card_Id;
        /// <summary>
        /// Set only by SetCurrentBox and sent as ColorTheme on save, so it holds whatever name was
        /// last passed, even one that matches no button.
        /// </summary>
        public string SelectedColorTheme;
        readonly SaveLocalCode saveLocal = new SaveLocalCode();
        /// <summary>
        /// This initializer reads cardExtras, so that member must be static. The constructor
        /// empties both for a new card.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<CardExtraModel> myExtrasList = new System.Collections.ObjectModel.ObservableCollection<CardExtraModel>(cardExtras);
        /// <summary>
        /// Field initializers run before this body, so myExtrasList has already copied the old
        /// cardExtras; for a new card both are emptied here so a previous card's extras do not
        /// carry over.
        /// </summary>
        public EditCard(string cardid)
        {
            Card_Id = cardid;
            if (cardid == "")
            {
                cardExtras = new System.Collections.Generic.List<CardExtraModel>();
                myExtrasList.Clear();
            }
            InitializeComponent();
            // Set in code after InitializeComponent, because the controls declared in XAML do not
            // exist before that call.
            CV_Extras.ItemTemplate = CreateExtrasItemTemplate();
            AdReplyModel banner = AdsClass.GetAdId();
            if (banner.ShowAd == true)
            {
                myAds.AdsId = banner.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }
        }

        /// <summary>
        /// Runs each time the page appears, not only once, so returning from EditImage fetches the
        /// card again and repaints the theme buttons.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Paints the theme gradients before SetCurrentBox or GetContactData marks one of them
            // as selected.
            ColorTheBoxes();
            if (Card_Id == "")
            {
                if (Settings.IsAddCardAllowed == true)
                {
                    // For a new card, the image and save controls are hidden and only the add
                    // button is shown, because there is no card id yet for EditImage or for the
                    // card/edit call.
                    Title = Connect.Resources.AppResources.addcard;
                    MainStack.IsVisible = true;
                    lottieanim.IsVisible = false;
                    Img.IsVisible = false;
                    Btn_EditImage.IsVisible = false;
                    Btn_SaveChanges.IsVisible = false;
                    Btn_SaveShadow.IsVisible = false;
                    Btn_AddCard.IsVisible = true;
                    // Blue is the default theme, so SelectedColorTheme is never null when a new
                    // card is added.
                    SetCurrentBox("Blue");
                }
                else
                {
                    // The form stays as the XAML declares it; only the alert is shown.
                    await DisplayAlert(Connect.Resources.AppResources.editsnotallowed, Connect.Resources.AppResources.admindisabledadds, Connect.Resources.AppResources.ok);
                }
            }
            else
            {
                if (Settings.IsEditsAllowed == true)
                {
                    Title = Connect.Resources.AppResources.editcard;
                    await GetContactData();

                }
                else
                {
                    await DisplayAlert(Connect.Resources.AppResources.editsnotallowed, Connect.Resources.AppResources.admindisablededits, Connect.Resources.AppResources.ok);
                }
            }
        }

        /// <summary>
        /// Fetches the card and fills the form; any exception inside the try, including a null
        /// CardExtras in the reply, ends in the same load error alert.
        /// </summary>
        async Task GetContactData()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    HttpClient httpClient = new HttpClient();
                    // The query string is built by plain concatenation of the card id and the user
                    // id.
                    string url = Settings.WebsiteUrl + "card/get?cardid=" + Card_Id + "&userid=" + Settings.UserID;
                    string content = await httpClient.GetStringAsync(url);
                    CardModel cm = JsonConvert.DeserializeObject<CardModel>(content);
                    if (null != cm)
                    {
                        Title = cm.UserName;
                        TB_Name.Text = cm.UserName;
                        TB_Title.Text = cm.JobTitle;
                        TB_Company.Text = cm.Company;
                        TB_Email.Text = cm.Email;
                        TB_Mobile1.Text = cm.Mobile1;
                        TB_Mobile2.Text = cm.Mobile2;
                        TB_Address.Text = cm.Address;
                        TB_Website.Text = cm.Website;
                        TB_OverView.Text = cm.OverView;
                        SetCurrentBox(cm.ColorTheme);
                        if (string.IsNullOrEmpty(cm.Img))
                        {
                            Img.Source = "defaultimg";
                        }
                        else
                        {
                            Img.Source = cm.Img;
                        }
                        MainStack.IsVisible = true;
                        // Replaces the shared list with the server's list, so later adds and
                        // removes change exactly what was loaded and what will be sent back.
                        cardExtras = cm.CardExtras;
                        myExtrasList.Clear();
                        foreach (CardExtraModel item in cm.CardExtras)
                        {
                            myExtrasList.Add(item);
                        }
                        CV_Extras.ItemsSource = myExtrasList;
                        // Each extra row gets 75 units of height, e.g. 3 extras give a
                        // HeightRequest of 225.
                        CV_Extras.HeightRequest = cm.CardExtras.Count * 75;
                    }
                }
                catch
                {
                    await DisplayAlert(Connect.Resources.AppResources.erroroccured, Connect.Resources.AppResources.errorloadingdata, Connect.Resources.AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(Connect.Resources.AppResources.nointernetconnection, Connect.Resources.AppResources.pleaseconnecttry, Connect.Resources.AppResources.ok);
            }
            // Runs on every path, including the offline and error paths, so the loading animation
            // never stays on screen.
            lottieanim.IsVisible = false;
        }
        void Cancel_Clicked(object sender, EventArgs e)
        {
            // The pop is not awaited, so the handler returns before the page has left the stack.
            Navigation.PopAsync();
        }

        /// <summary>
        /// Sends the edited card to card/edit with PUT and closes the page on success; the activity
        /// indicator spans the whole call.
        /// </summary>
        async void Btn_SaveChanges_Clicked(object sender, EventArgs e)
        {
            activityind.IsVisible = true;
            activityind.IsRunning = true;
            AdReplyModel interstitial = AdsClass.GetInterstitial();
            if (interstitial.ShowAd == true)
            {
                // Shows the interstitial that is already loaded, then starts loading the next one
                // with the id from AdsClass.
                MarcTron.Plugin.CrossMTAdmob.Current.ShowInterstitial();
                MarcTron.Plugin.CrossMTAdmob.Current.LoadInterstitial(interstitial.AdId);
            }
            CardModel card = new CardModel()
            {
                UserId = Settings.UserID,
                CardId = Card_Id,
                UserName = TB_Name.Text,
                JobTitle = TB_Title.Text,
                Company = TB_Company.Text,
                Address = TB_Address.Text,
                Email = TB_Email.Text,
                Mobile1 = TB_Mobile1.Text,
                Mobile2 = TB_Mobile2.Text,
                Website = TB_Website.Text,
                OverView = TB_OverView.Text,
                ColorTheme = SelectedColorTheme,
                Latitude = 0,
                Longitude = 0,
                IsCurrentLocation = false,
                CardExtras = cardExtras
            };
            try
            {
                // Coordinates stay 0 unless the switch is on; a failed location lookup falls into
                // the catch and shows the save error.
                if (Switch_UseLocation.IsToggled == true)
                {
                    card.IsCurrentLocation = true;
                    Location location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
                    card.Latitude = (float)location.Latitude;
                    card.Longitude = (float)location.Longitude;
                }
                var content = new StringContent(JsonConvert.SerializeObject(card));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                var httpClient = new HttpClient();
                HttpResponseMessage response = await httpClient.PutAsync(Settings.WebsiteUrl + "card/edit", content);
                if (response.IsSuccessStatusCode)
                {
                    // The local copy is written only after the server accepts the change, so a
                    // failed PUT leaves it untouched.
                    saveLocal.SaveCard(card);
                    await Navigation.PopAsync();
                }
                else
                {
                    await DisplayAlert(Connect.Resources.AppResources.notsaved, Connect.Resources.AppResources.errorsavingdata, Connect.Resources.AppResources.ok);
                }
            }
            catch
            {
                await DisplayAlert(Connect.Resources.AppResources.notsaved, Connect.Resources.AppResources.errorsavingdata, Connect.Resources.AppResources.ok);
            }
            activityind.IsRunning = false;
            activityind.IsVisible = false;
        }
        /// <summary>
        /// Creates the card with POST to card/add; the new card id comes back in the response body.
        /// </summary>
        async void Btn_AddCard_Clicked(object sender, EventArgs e)
        {
            activityind.IsVisible = true;
            activityind.IsRunning = true;
            CardModel card = new CardModel()
            {
                UserId = Settings.UserID,
                UserName = TB_Name.Text,
                Email = TB_Email.Text,
                JobTitle = TB_Title.Text,
                Company = TB_Company.Text,
                Address = TB_Address.Text,
                Mobile1 = TB_Mobile1.Text,
                Mobile2 = TB_Mobile2.Text,
                Website = TB_Website.Text,
                OverView = TB_OverView.Text,
                Color = "",
                ColorTheme = SelectedColorTheme,
                Latitude = 0,
                Longitude = 0,
                IsCurrentLocation = false,
                CardExtras = cardExtras
            };
            try
            {
                if (Switch_UseLocation.IsToggled == true)
                {
                    Location location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));
                    card.IsCurrentLocation = true;
                    card.Latitude = (float)location.Latitude;
                    card.Longitude = (float)location.Longitude;
                }
                HttpContent content = new StringContent(JsonConvert.SerializeObject(card));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = await httpClient.PostAsync(Settings.WebsiteUrl + "card/add", content);
                if (response.IsSuccessStatusCode)
                {
                    // The body is a JSON string, so its quotes are stripped, e.g. "\"42\"" becomes
                    // 42, before it is used as the card id.
                    string cardid = (await response.Content.ReadAsStringAsync()).Replace("\"", "");
                    card.CardId = cardid;
                    saveLocal.SaveCard(card);
                    // The card page is pushed on top of this one, not swapped in for it.
                    await Navigation.PushAsync(new Card(cardid, true));
                }
                else
                {
                    await DisplayAlert(Connect.Resources.AppResources.notsaved, Connect.Resources.AppResources.errorsavingdata, Connect.Resources.AppResources.ok);
                }
            }
            catch
            {
                await DisplayAlert(Connect.Resources.AppResources.notsaved, Connect.Resources.AppResources.errorsavingdata, Connect.Resources.AppResources.ok);
            }
            activityind.IsRunning = false;
            activityind.IsVisible = false;
        }

        /// <summary>
        /// The push is not awaited; the image editor receives the current card id.
        /// </summary>
        void Btn_EditImage_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new EditImage(Card_Id));
        }
        /// <summary>
        /// Each theme button handler passes the fixed name that SetCurrentBox compares against.
        /// </summary>
        void CT_Black_Clicked(object sender, EventArgs e)
        {
            SetCurrentBox("Black");
        }
        void CT_Yellow_Clicked(object sender, EventArgs e)
        {
            SetCurrentBox("Yellow");
        }
        void CT_Purple_Clicked(object sender, EventArgs e)
        {
            SetCurrentBox("Purple");
        }
        void CT_Green_Clicked(object sender, EventArgs e)
        {
            SetCurrentBox("Green");
        }
        void CT_Red_Clicked(object sender, EventArgs e)
        {
            SetCurrentBox("Red");
        }
        void CT_Blue_Clicked(object sender, EventArgs e)
        {
            SetCurrentBox("Blue");
        }
        /// <summary>
        /// Hides the selection on all six theme buttons by making the border transparent and
        /// clearing the glyph; BorderWidth is left as it was, so the border is only invisible.
        /// </summary>
        public void ClearTheme()
        {
            CT_Blue.BorderColor = Color.Transparent;
            CT_Blue.Text = "";
            CT_Red.BorderColor = Color.Transparent;
            CT_Red.Text = "";
            CT_Green.BorderColor = Color.Transparent;
            CT_Green.Text = "";
            CT_Yellow.BorderColor = Color.Transparent;
            CT_Yellow.Text = "";
            CT_Purple.BorderColor = Color.Transparent;
            CT_Purple.Text = "";
            CT_Black.BorderColor = Color.Transparent;
            CT_Black.Text = "";
        }
        /// <summary>
        /// Reads the theme rows by position, so the table must hold at least six rows in the order
        /// Blue, Red, Green, Purple, Yellow, Black; with fewer rows the indexing throws.
        /// </summary>
        public void ColorTheBoxes()
        {
            using SQLiteConnection conn = new SQLiteConnection(App.DBLocation);
            // CreateTable ensures the table exists before it is read; it does not add any rows.
            conn.CreateTable<ColorThemesModel>();
            System.Collections.Generic.List<ColorThemesModel> themes = conn.Table<ColorThemesModel>().ToList();
            // The gradient runs from the bottom-left corner (0,1) to the top-right corner (1,0).
            Xamarin.Forms.Point StartPoint = new Xamarin.Forms.Point()
            {
                X = 0,
                Y = 1
            };
            Xamarin.Forms.Point EndPoint = new Xamarin.Forms.Point()
            {
                X = 1,
                Y = 0
            };
            LinearGradientBrush BlueTheme = new LinearGradientBrush
            {
                StartPoint = StartPoint,
                EndPoint = EndPoint
            };
            // Stops are keyed by offset: dark at 0, at the bottom-left; middle at 0.5; light at 1,
            // at the top-right.
            BlueTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[0].ColorLight), Offset = 1 });
            BlueTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[0].ColorMiddle), Offset = 0.5f });
            BlueTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[0].ColorDark), Offset = 0 });
            CT_Blue.Background = BlueTheme;
            LinearGradientBrush RedTheme = new LinearGradientBrush
            {
                StartPoint = StartPoint,
                EndPoint = EndPoint
            };
            RedTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[1].ColorLight), Offset = 1 });
            RedTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[1].ColorMiddle), Offset = 0.5f });
            RedTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[1].ColorDark), Offset = 0 });
            CT_Red.Background = RedTheme;
            LinearGradientBrush GreenTheme = new LinearGradientBrush
            {
                StartPoint = StartPoint,
                EndPoint = EndPoint
            };
            GreenTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[2].ColorLight), Offset = 1 });
            GreenTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[2].ColorMiddle), Offset = 0.5f });
            GreenTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[2].ColorDark), Offset = 0 });
            CT_Green.Background = GreenTheme;

            LinearGradientBrush PurpleTheme = new LinearGradientBrush
            {
                StartPoint = StartPoint,
                EndPoint = EndPoint
            };
            PurpleTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[3].ColorLight), Offset = 1 });
            PurpleTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[3].ColorMiddle), Offset = 0.5f });
            PurpleTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[3].ColorDark), Offset = 0 });
            CT_Purple.Background = PurpleTheme;

            LinearGradientBrush YellowTheme = new LinearGradientBrush
            {
                StartPoint = StartPoint,
                EndPoint = EndPoint
            };
            YellowTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[4].ColorLight), Offset = 1 });
            YellowTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[4].ColorMiddle), Offset = 0.5f });
            YellowTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[4].ColorDark), Offset = 0 });
            CT_Yellow.Background = YellowTheme;

            LinearGradientBrush BlackTheme = new LinearGradientBrush
            {
                StartPoint = StartPoint,
                EndPoint = EndPoint
            };
            BlackTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[5].ColorLight), Offset = 1 });
            BlackTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[5].ColorMiddle), Offset = 0.5f });
            BlackTheme.GradientStops.Add(new GradientStop { Color = Color.FromHex(themes[5].ColorDark), Offset = 0 });
            CT_Black.Background = BlackTheme;
        }

        /// <summary>
        /// Clears every button first, so at most one theme shows as selected; an unknown name
        /// leaves none selected but is still stored.
        /// </summary>
        public void SetCurrentBox(string themeName)
        {
            ClearTheme();
            if (themeName == "Blue")
            {
                // Shows the same glyph text and a dark gray border of width 1 on the chosen
                // button; each branch below does the same for its colour.
                CT_Blue.Text = "\uF058";
                CT_Blue.BorderColor = Color.DarkGray;
                CT_Blue.BorderWidth = 1;
            }
            else if (themeName == "Red")
            {
                CT_Red.Text = "\uF058";
                CT_Red.BorderColor = Color.DarkGray;
                CT_Red.BorderWidth = 1;
            }
            else if (themeName == "Green")
            {
                CT_Green.Text = "\uF058";
                CT_Green.BorderColor = Color.DarkGray;
                CT_Green.BorderWidth = 1;
            }
            else if (themeName == "Purple")
            {
                CT_Purple.Text = "\uF058";
                CT_Purple.BorderColor = Color.DarkGray;
                CT_Purple.BorderWidth = 1;
            }
            else if (themeName == "Yellow")
            {
                CT_Yellow.Text = "\uF058";
                CT_Yellow.BorderColor = Color.DarkGray;
                CT_Yellow.BorderWidth = 1;
            }
            else if (themeName == "Black")
            {
                CT_Black.Text = "\uF058";
                CT_Black.BorderColor = Color.DarkGray;
                CT_Black.BorderWidth = 1;
            }
            SelectedColorTheme = themeName;
        }

        /// <summary>
        /// Adds one extra to both lists and clears the inputs; for a new card, CardId is the empty
        /// Card_Id until the server assigns one.
        /// </summary>
        void Btn_AddExtra_Clicked(object sender, EventArgs e)
        {
            // Id is the number that SwipeItem_Invoked later matches against the swipe's
            // CommandParameter.
            CardExtraModel addextra = new CardExtraModel() { Title = TB_ExtraTitle.Text, Value = TB_ExtraValue.Text, CardId = Card_Id, RefKey = GenerateIds.GetUniqueid(), Id = GenerateIds.Getnumid() };
            cardExtras.Add(addextra);
            myExtrasList.Add(addextra);
            // Keeps the row height rule of 75 units per extra used in GetContactData.
            CV_Extras.HeightRequest = myExtrasList.Count * 75;
            // Reassigned in case ItemsSource was never set, as happens for a new card, which never
            // runs GetContactData.
            CV_Extras.ItemsSource = myExtrasList;
            TB_ExtraTitle.Text = "";
            TB_ExtraValue.Text = "";
        }

        /// <summary>
        /// Removes the extra whose Id equals the swipe's CommandParameter, from both lists, and
        /// shrinks the view to match.
        /// </summary>
        void SwipeItem_Invoked(object sender, EventArgs e)
        {
            SwipeItem swipeItem = sender as SwipeItem;
            int id = Convert.ToInt32(swipeItem.CommandParameter);
            // SingleOrDefault throws if two extras share the Id; if none matches, it returns null
            // and both Remove calls change nothing.
            CardExtraModel remove = cardExtras.SingleOrDefault(p => p.Id == id);
            cardExtras.Remove(remove);
            myExtrasList.Remove(remove);
            CV_Extras.HeightRequest = myExtrasList.Count * 75;
            CV_Extras.ItemsSource = myExtrasList;
        }
    }
}
