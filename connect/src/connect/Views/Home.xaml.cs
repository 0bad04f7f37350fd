/*
 * Shows the user's cards on a Xamarin.Forms home page, using the locally cached list when it has
 * entries and fetching from the server when it is empty. When the page appears it seeds colour
 * themes and reads the cache. If the cache has cards they are shown at once, the cache is
 * refreshed online and the list is rebound. Otherwise GetCards downloads the JSON list, binds it
 * and saves it locally. Deleting a card by swipe calls the server, drops the local row and reloads
 * through GetCards. CardsCount, set on either path, decides whether contacts are saved and a store
 * review is requested.
 */
using Connect.Helpers;
using Connect.Models;
using Connect.Resources;
using Newtonsoft.Json;
using Plugin.StoreReview;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage
    {
        readonly AdsClass AdsClass;
        readonly SaveLocalCode localCode;

        /// <summary>
        /// Holds the cache count or the server reply count. It stays 0 when the fetch fails or
        /// there is no internet, and that skips the contact saving and review request in
        /// OnAppearing.
        /// </summary>
        public int CardsCount = 0;

        readonly DateTime dateTime;

        public Home()
        {
            AdsClass = new AdsClass();
            localCode = new SaveLocalCode();
            // Fixed once at construction as UTC plus two hours. Every later appearance compares
            // SubscriptionEndDate against this same instant.
            dateTime = DateTime.UtcNow.AddHours(2);
            InitializeComponent();
            // Ad settings are read once per page instance. When ShowAd is false the banner is
            // hidden and gets no id.
            AdReplyModel adReplyModel = AdsClass.GetAdId();
            if (adReplyModel.ShowAd)
            {
                myAds.AdsId = adReplyModel.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, before cards are read from the local store.
            localCode.SeedColorThemes();
            List<CardTableModel> cardsOffline = localCode.GetCardsOffline();
            if (cardsOffline.Count == 0)
            {
                await GetCards();
            }
            else
            {
                MyCardsList.ItemsSource = cardsOffline;
                // Each row is given 120 units of height, so 3 cached cards request 360.
                MyCardsList.HeightRequest = cardsOffline.Count * 120;
                MyCardsList.IsVisible = true;
                Lbl_NoCards.IsVisible = false;
                CardsCount = cardsOffline.Count;
                // The cached list is shown first so the page is not empty while the online refresh
                // runs. Afterwards the cache is read again and rebound. CardsCount keeps the count
                // from before the refresh.
                await localCode.GetCardsFromOnline();
                MyCardsList.ItemsSource = localCode.GetCardsOffline();
            }
            Lbl_Credits.Text = AppResources.connectioncredits + Settings.ConnectionCredits.ToString() + " / " + Settings.MaxConnectionCredits.ToString();
            // The ToolbarItems.Count check stops a second "go premium" item from being added each
            // time the page reappears. The item appears only on Android.
            if (Settings.SubscriptionEndDate <= dateTime && ToolbarItems.Count == 0 && Device.RuntimePlatform == Device.Android)
            {
                ToolbarItem subscribeToolbarItem = new ToolbarItem
                {
                    Text = AppResources.gopremium
                };
                ToolbarItems.Add(subscribeToolbarItem);
                subscribeToolbarItem.Clicked += Btn_Subscribe_Clicked;
            }
            if (CardsCount > 0)
            {
                MobileContacts mobileContacts = new MobileContacts();
                mobileContacts.SaveMobileContacts();
            }
            if (CardsCount > 0)
            {
                await CrossStoreReview.Current.RequestReview(true);
            }

        }

        async void MyCardsList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Items are ConnectionReplyModel when bound from the server and CardTableModel
                // when bound from the cache. For a cache item the as-cast yields null, CardId
                // throws, and the catch block repeats the lookup with the cache type.
                ConnectionReplyModel selectedCard = e.Item as ConnectionReplyModel;
                await Navigation.PushAsync(new Card(selectedCard.CardId, isLiked: false));
            }
            catch
            {
                CardTableModel selectedCard = e.Item as CardTableModel;
                await Navigation.PushAsync(new Card(selectedCard.CardId, isLiked: false));
            }
        }

        void Btn_AddCard_Clicked(object sender, EventArgs e)
        {
            // The navigation task is discarded, so the handler returns without waiting for the
            // page push.
            _ = Navigation.PushAsync(new EditCard(""));
        }

        async Task GetCards()
        {
            // The loading animation stays visible through every branch, including nested retries,
            // until the final line of the method.
            animation.IsVisible = true;
            animation.AutoPlay = true;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    HttpClient httpClient = new HttpClient();
                    // The user's id goes in the query string, and the request succeeds only on
                    // status 200.
                    HttpResponseMessage response = await httpClient.GetAsync(Settings.WebsiteUrl + "card/getmycards?userid=" + Settings.UserID.ToString());
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        List<ConnectionReplyModel> allCards = JsonConvert.DeserializeObject<List<ConnectionReplyModel>>(await response.Content.ReadAsStringAsync());
                        CardsCount = allCards.Count;
                        if (allCards.Count == 0)
                        {
                            Lbl_NoCards.IsVisible = true;
                            MyCardsList.IsVisible = false;
                        }
                        else
                        {
                            for (int i = 0; i < allCards.Count; i++)
                            {
                                // Cards with a null or empty image get "defaultimg". This happens
                                // before binding and saving, so the cache stores that value too.
                                if (string.IsNullOrEmpty(allCards[i].Img))
                                {
                                    allCards[i].Img = "defaultimg";
                                }
                            }
                            MyCardsList.HeightRequest = allCards.Count * 120;
                            MyCardsList.ItemsSource = allCards;
                            MyCardsList.IsVisible = true;
                            // The cache is written only when the server returns cards. An empty
                            // reply leaves it empty, so the next appearance fetches from the
                            // server again.
                            localCode.SaveCardsFromOnline(allCards, Settings.UserID);
                        }
                    }
                    else
                    {
                        // Only the "try again" choice retries. Each retry awaits a nested GetCards
                        // call, so repeated failures nest one call inside another.
                        string action = await DisplayActionSheet(AppResources.erroroccured, AppResources.cancel, AppResources.errorloadingdata, AppResources.tryagain);
                        if (action == AppResources.tryagain)
                        {
                            await GetCards();
                        }
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
                }
            }
            catch
            {
                // Catches request and deserialization exceptions alike. DisplayAlert returns true
                // when the accept button, "try again", is pressed.
                bool tryAgain = await DisplayAlert(AppResources.erroroccured, AppResources.errorloadingdata, AppResources.tryagain, AppResources.cancel);
                if (tryAgain)
                {
                    await GetCards();
                }
            }
            animation.IsVisible = false;
        }

        void NewConnection_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Connections(""));
        }

        void Balance_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Balance());
        }

        void Invite_Tapped(object sender, EventArgs e)
        {
            _ = Navigation.PushAsync(new InviteFriends());
        }

        void Tutorials_Tapped(object sender, EventArgs e)
        {
            _ = Navigation.PushAsync(new Tutorials());
        }

        async void SwipeItem_Invoked(object sender, EventArgs e)
        {
            // The swipe item's CommandParameter carries the card id, which is converted to text
            // for the delete URL.
            MenuItem selectedItem = sender as SwipeItem;
            string selectedCardId = selectedItem.CommandParameter.ToString();
            // The edit permission is checked before connectivity, so a disallowed edit never
            // reaches the network.
            if (Settings.IsEditsAllowed)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    HttpClient httpClient = new HttpClient();
                    var url = Settings.WebsiteUrl + "card/delete?cardid=" + selectedCardId;
                    try
                    {
                        HttpResponseMessage response = await httpClient.DeleteAsync(url);
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // On success the local row is removed first. GetCards then rebuilds
                            // the list from the server and rewrites the cache.
                            localCode.RemoveCard(selectedCardId);
                            await DisplayAlert(AppResources.cardremoved, AppResources.selectedcardremoved, AppResources.ok);
                            await GetCards();
                        }
                        else if (response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            // Status 400 is reported to the user as the card no longer existing.
                            await DisplayAlert(AppResources.cardnotfound, AppResources.selectedcardnotexist, AppResources.ok);
                        }
                        else
                        {
                            // Any other status shows the error text followed by the request
                            // message's string form, or nothing if that is null.
                            await DisplayAlert(AppResources.erroroccured, AppResources.errordeletingcard + response.RequestMessage?.ToString(), AppResources.ok);
                        }
                    }
                    catch
                    {
                        await DisplayAlert(AppResources.erroroccured, AppResources.errordeletingcard, AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.editsnotallowed, AppResources.admindisablededits, AppResources.ok);
            }
        }

        /// <summary>
        /// Opens the premium explanation as a popup above the page rather than pushing it onto the
        /// navigation stack.
        /// </summary>
        async void Btn_Subscribe_Clicked(object sender, EventArgs e) => await PopupNavigation.Instance.PushAsync(new WhyPremiumView());
    }
}
