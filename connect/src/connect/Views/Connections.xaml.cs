/*
 * Loads and shows two sets of connections from the server: linked connections and manually entered
 * ones. Each set can appear as a list or as a grid, chosen by a saved preference. OnAppearing
 * awaits GetConnections and then GetConnectionsManual. Both build their URL from the user id, or
 * from Card_Id when it is set, keep the result in a field, bind it to both views with explicit
 * heights, and cache it locally through SaveLocalCode. Search filters those fields in memory. The
 * swipe actions delete on the server and then refetch, and tapping a row pushes ContactPage.
 */
using Connect.Helpers;
using Connect.Models;
using Connect.Resources;
using Connect.UserControls;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Connections : ContentPage
    {
        /// <summary>
        /// An empty value makes both fetches ask for the signed-in user's connections; any other
        /// value switches them to cardid, and it is passed on to EditManual.
        /// </summary>
        public string Card_Id = "";
        /// <summary>
        /// Null until GetConnections gets a 200 reply; after that it holds the last list the server
        /// returned, which may be empty. Search reads it but never overwrites it.
        /// </summary>
        public List<ConnectionReplyModel> ConnectionList;
        /// <summary>
        /// Only assigned when the manual reply holds at least one row, so an empty or failed reply
        /// keeps the earlier rows, or null.
        /// </summary>
        public List<ConnectionManualModel> ConnectionManualList;
        private readonly AdsClass AdsClass = new AdsClass();

        /// <summary>
        /// Keeps an on-device copy: server connections are saved as a batch, manual ones one at a
        /// time, and a manual one is removed after a confirmed delete.
        /// </summary>
        private readonly SaveLocalCode localCode = new SaveLocalCode();
        /// <summary>
        /// The parameterless constructor leaves Card_Id empty, so this page lists the user's own
        /// connections.
        /// </summary>
        public Connections()
        {
            InitializeComponent();
            BindingContext = this;
            // The ad view gets an id only when ShowAd is true; otherwise it is hidden for the life
            // of the page.
            AdReplyModel res = AdsClass.GetAdId();
            if (res.ShowAd == true)
            {
                myAds.AdsId = res.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }

        }
        /// <summary>
        /// Replaces the whole MainPage with a new AppShell instead of popping, so the current
        /// navigation stack is dropped; the expression body builds a new Command on each read.
        /// </summary>
        public ICommand BackCommand => new Command(() =>
        {
            App.Current.MainPage = new AppShell();
        });
        /// <summary>
        /// Same setup as the parameterless constructor, but the card id routes both fetches to that
        /// card's connections.
        /// </summary>
        public Connections(string cardid)
        {
            InitializeComponent();
            BindingContext = this;
            Card_Id = cardid;
            AdReplyModel res = AdsClass.GetAdId();
            if (res.ShowAd == true)
            {
                myAds.AdsId = res.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }
        }
        /// <summary>
        /// The server list is fetched first, then the manual lists; either one sets MainStack
        /// visible when it has rows.
        /// </summary>
        protected override async void OnAppearing()
        {
            // If GetConnections throws, GetConnectionsManual is skipped. The catch hides the
            // animation because the throwing method never reached its own hide step.
            try
            {
                await GetConnections();
                await GetConnectionsManual();
            }
            catch
            {
                animation.IsVisible = false;
                await DisplayAlert(AppResources.erroroccured, AppResources.errorloadingdata, AppResources.ok);
            }
        }
        private void TB_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Lower-casing both the key and the fields makes the match case-insensitive; an empty
            // key matches every row, so clearing the box restores both full lists.
            string key = TB_Search.Text.ToLower();
            // Either list stays null when its fetch found nothing or failed, so an empty list
            // stands in; a missing job title matches on the name alone.
            List<ConnectionReplyModel> FilteredList = (ConnectionList ?? new List<ConnectionReplyModel>()).Where(x => x.UserName.ToLower().Contains(key) || (x.JobTitle ?? "").ToLower().Contains(key)).ToList();
            List<ConnectionManualModel> FilteredListManual = (ConnectionManualList ?? new List<ConnectionManualModel>()).Where(x => x.UserName.ToLower().Contains(key) || (x.JobTitle ?? "").ToLower().Contains(key) ).ToList();
            // The filtered list goes to both the list and grid views, so switching layout keeps
            // the current filter.
            List_Connection.ItemsSource = FilteredList;
            List_ConnectionManual.ItemsSource = FilteredListManual;
            ListGrid_Connection.ItemsSource = FilteredList;
            ListGrid_ConnectionManual.ItemsSource = FilteredListManual;
            try
            {
                // The lists sit inside one ScrollView, so each gets an explicit height from its
                // item count. A list row is 127 units plus 1. Grid rows hold two items at 200
                // each, and an odd last item takes a row of its own, so 3 matches give 2 * 200 + 1 = 401.
                List_Connection.HeightRequest = (FilteredList.Count * 127) + 1;
                ListGrid_Connection.HeightRequest = ((FilteredList.Count + 1) / 2 * 200) + 1;
                List_ConnectionManual.HeightRequest = (FilteredListManual.Count * 127) + 1;
                ListGrid_ConnectionManual.HeightRequest = ((FilteredListManual.Count + 1) / 2 * 200) + 1;
            }
            catch { }
        }
        private async Task GetConnections()
        {
            // Only this method drives the loading animation, so the manual fetch runs after it is
            // already hidden.
            animation.IsVisible = true;
            animation.AutoPlay = true;
            // Offline, the alert is shown and nothing else changes; GetConnectionsManual then also
            // does nothing, since it checks the same condition.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                HttpClient client = new HttpClient();
                string url = Settings.WebsiteUrl + "connection/getconnections?";
                // For example, an empty Card_Id and a UserID of 5 give
                // "connection/getconnections?userid=5" after the website URL.
                if (Card_Id == "")
                {
                    url += "userid=" + Settings.UserID.ToString();
                }
                else
                {
                    url += "cardid=" + Card_Id;
                }
                HttpResponseMessage response = await client.GetAsync(url);
                // The body is read before the status is checked; on a non-200 reply it is not
                // used.
                string content = await response.Content.ReadAsStringAsync();
                // A non-200 reply hides both views and shows the label but leaves ConnectionList
                // and the bound items as they were.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    Lbl_NoConn.IsVisible = true;
                    List_Connection.IsVisible = false;
                    ListGrid_Connection.IsVisible = false;
                }
                else
                {
                    // A 200 response with an empty array takes the same path as an error status
                    // and shows the "no connections" label; the emptied list replaces the old rows
                    // so that switching the view or searching does not bring a deleted one back.
                    List<ConnectionReplyModel> cards = JsonConvert.DeserializeObject<List<ConnectionReplyModel>>(content);
                    if (cards.Count == 0)
                    {
                        ConnectionList = cards;
                        List_Connection.ItemsSource = ListGrid_Connection.ItemsSource = ConnectionList;
                        Lbl_NoConn.IsVisible = true;
                        List_Connection.IsVisible = false;
                        ListGrid_Connection.IsVisible = false;
                    }
                    else
                    {
                        foreach (var item in cards)
                        {
                            // A missing or empty image becomes the "defaultimg" name, so every row
                            // has an image source.
                            if (item.Img == null || item.Img == "")
                            {
                                item.Img = "defaultimg";
                            }
                            // Each row's cover gradient is looked up by its theme name in the
                            // local database, one query per row.
                            item.GradientBrush = SetCoverColor(item.ColorTheme);
                        }
                        // MainStack is only ever made visible here or in GetConnectionsManual,
                        // when one of them has rows.
                        MainStack.IsVisible = true;
                        ConnectionList = cards;
                        List_Connection.ItemsSource = ConnectionList;
                        // Same height formulas as in search: 4 rows give 4 * 127 + 1 = 509 for the
                        // list, and (4 + 1) / 2 = 2 grid rows give 401.
                        List_Connection.HeightRequest = (ConnectionList.Count * 127) + 1;
                        ListGrid_Connection.ItemsSource = ConnectionList;
                        ListGrid_Connection.HeightRequest = ((ConnectionList.Count + 1) / 2 * 200) + 1;
                        // Any stored preference other than "List", including none at all, shows
                        // the grid.
                        if (Settings.PreferredConnView == "List")
                        {
                            List_Connection.IsVisible = true;
                            ListGrid_Connection.IsVisible = false;
                        }
                        else
                        {
                            List_Connection.IsVisible = false;
                            ListGrid_Connection.IsVisible = true;
                        }
                        // The local copy is written only after the rows are bound, and only when
                        // the server returned some.
                        localCode.SaveCardsFromOnline(cards, 0);
                    }
                }
            }
            else
            {
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
            }
            animation.IsVisible = false;
            animation.AutoPlay = false;
        }
        private async Task GetConnectionsManual()
        {
            // No animation or alert here. Offline, a non-200 status or an empty reply leaves the
            // manual views and their visibility untouched.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                HttpClient client = new HttpClient();
                string url = Settings.WebsiteUrl + "connection/manualconnections?";
                if (Card_Id == "")
                {
                    url += "userid=" + Settings.UserID.ToString();
                }
                else
                {
                    url += "cardid=" + Card_Id;
                }
                HttpResponseMessage response = await client.GetAsync(url);
                string content = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    List<ConnectionManualModel> cards = JsonConvert.DeserializeObject<List<ConnectionManualModel>>(content);
                    // Zero rows skips everything below, so the previously bound manual rows stay
                    // on screen.
                    if (cards.Count >= 1)
                    {
                        foreach (var item in cards)
                        {
                            if (string.IsNullOrEmpty(item.Img))
                            {
                                item.Img = "defaultimg";
                            }
                            // Each row is flagged as saved online and written to local storage
                            // before the list is bound.
                            item.IsSavedOnline = true;
                            localCode.SaveConnectionManual(item);                            
                        }
                        MainStack.IsVisible = true;
                        ConnectionManualList = cards;
                        List_ConnectionManual.ItemsSource = ConnectionManualList;
                        List_ConnectionManual.HeightRequest = (ConnectionManualList.Count * 127) + 1;
                        ListGrid_ConnectionManual.ItemsSource = ConnectionManualList;
                        ListGrid_ConnectionManual.HeightRequest = ((ConnectionManualList.Count + 1) / 2 * 200) + 1;
                        if (Settings.PreferredConnView == "List")
                        {
                            List_ConnectionManual.IsVisible = true;
                            ListGrid_ConnectionManual.IsVisible = false;
                        }
                        else
                        {
                            List_ConnectionManual.IsVisible = false;
                            ListGrid_ConnectionManual.IsVisible = true;
                        }
                    }
                }
            }
        }
        private void List_Connection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection yields null and is ignored.
            ConnectionReplyModel connection = e.CurrentSelection.FirstOrDefault() as ConnectionReplyModel;
            if (connection == null) return;

            // The second argument is false here and true in the manual handler, which passes
            // RefKey instead of CardId.
            Navigation.PushAsync(new ContactPage(connection.CardId, false));
        }

        private async void SwipeItem_Invoked(object sender, EventArgs e)
        {

            // The permission flag is checked before the connection and the network are.
            bool del = Settings.IsDelConnAllowed;
            var swipe = sender as SwipeItem;

            // The swipe item's parameter carries the connection id that is sent as conid.
            string id = swipe.CommandParameter.ToString();
            if (del)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {

                    HttpClient client = new HttpClient();
                    string url = Settings.WebsiteUrl + "connection/delete?conid=" + id;
                    try
                    {
                        // 200 reloads the list, 400 reports that the connection no longer exists,
                        // and any other status or an exception shows the generic delete error.
                        HttpResponseMessage response = await client.DeleteAsync(url);
                        if (response.StatusCode == HttpStatusCode.OK)
                        {

                            await DisplayAlert(AppResources.connectionremoved, AppResources.selectedconnectionremoved, AppResources.ok);
                            // After the last connection is deleted, the reload takes the
                            // empty-reply path, which rebinds the emptied list and shows the
                            // label.
                            await GetConnections();
                        }
                        else if (response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            await DisplayAlert(AppResources.connectionnotfound, AppResources.selectedconnectionnotexist, AppResources.ok);
                        }
                        else
                        {
                            await DisplayAlert(AppResources.erroroccured, AppResources.errordeletingconnection, AppResources.ok);
                        }
                    }
                    catch
                    {
                        await DisplayAlert(AppResources.erroroccured, AppResources.errordeletingconnection, AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.editsnotallowed, AppResources.admindisableddeleting, AppResources.ok);
            }
        }

        /// <summary>
        /// Acts only when the linked list view is hidden. It sets all four views at once, so the
        /// manual set follows the same layout, and it stores the choice that later fetches read.
        /// </summary>
        private void Btn_ViewList_Clicked(object sender, EventArgs e)
        {
            if (List_Connection.IsVisible == false)
            {
                ListGrid_Connection.IsVisible = false;
                List_Connection.IsVisible = true;
                List_ConnectionManual.IsVisible = true;
                ListGrid_ConnectionManual.IsVisible = false;
                Btn_ViewList.Opacity = 1;
                Btn_ViewGrid.Opacity = 0.5;
                Settings.PreferredConnView = "List";
            }
        }

        /// <summary>
        /// Mirrors the list button: shows both grids, dims the list button, and stores "Grid".
        /// </summary>
        private void Btn_ViewGrid_Clicked(object sender, EventArgs e)
        {
            if (ListGrid_Connection.IsVisible == false)
            {
                List_Connection.IsVisible = false;
                List_ConnectionManual.IsVisible = false;
                ListGrid_Connection.IsVisible = true;
                ListGrid_ConnectionManual.IsVisible = true;
                Btn_ViewList.Opacity = 0.5;
                Btn_ViewGrid.Opacity = 1;
                Settings.PreferredConnView = "Grid";
            }
        }
        /// <summary>
        /// Each call opens its own database connection and finds the first theme whose name
        /// matches. It builds a diagonal gradient from bottom-left to top-right with dark, middle
        /// and light stops at 0, 0.5 and 1. A name with no row leaves theme null, so reading its
        /// colours throws; from GetConnections, that exception ends in OnAppearing's catch.
        /// </summary>
        public LinearGradientBrush SetCoverColor(string themeName)
        {
            using (SQLiteConnection conn = new SQLiteConnection(App.DBLocation, true))
            {
                var theme = conn.Table<ColorThemesModel>().Where(pp => pp.ThemeName == themeName).FirstOrDefault();
                // Points are relative to the brushed area, with (0,1) at the bottom-left corner
                // and (1,0) at the top-right.
                Point startPoint = new Point(0, 1);
                Point endPoint = new Point(1, 0);
                LinearGradientBrush linearGradient = new LinearGradientBrush { StartPoint = startPoint, EndPoint = endPoint };
                linearGradient.GradientStops.Add(new GradientStop { Offset = 0.0f, Color = Color.FromHex(theme.ColorDark) });
                linearGradient.GradientStops.Add(new GradientStop { Offset = 0.5f, Color = Color.FromHex(theme.ColorMiddle) });
                linearGradient.GradientStops.Add(new GradientStop { Offset = 1.0f, Color = Color.FromHex(theme.ColorLight) });

                return linearGradient;
            }
        }

        private void List_ConnectionManual_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Manual rows open ContactPage by their RefKey rather than by a card id.
            ConnectionManualModel connection = e.CurrentSelection.FirstOrDefault() as ConnectionManualModel;
            if (connection == null) return;
            Navigation.PushAsync(new ContactPage(connection.RefKey.ToString(), true));
        }
        private async void SwipeItemManual_Invoked(object sender, EventArgs e)
        {
            var swipe = sender as SwipeItem;
            // The parameter is parsed as an int because it is compared with each row's Id and
            // passed to RemoveConnectionManual.
            int id = Convert.ToInt32(swipe.CommandParameter.ToString());
            if (Settings.IsDelConnAllowed)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {

                    HttpClient client = new HttpClient();
                    string url = Settings.WebsiteUrl + "connection/deletemanual?id=" + id.ToString();
                    try
                    {
                        HttpResponseMessage response = await client.DeleteAsync(url);
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // The local copy is removed only after the server confirms the delete.
                            localCode.RemoveConnectionManual(id);
                            // The reload below leaves the lists as they are when none is left, so the
                            // deleted row is taken out here.
                            ConnectionManualList = ConnectionManualList?.Where(x => x.Id != id).ToList();
                            List_ConnectionManual.ItemsSource = ListGrid_ConnectionManual.ItemsSource = ConnectionManualList;
                            await DisplayAlert(AppResources.connectionremoved, AppResources.selectedconnectionremoved, AppResources.ok);
                            // When rows remain, the reload replaces the locally filtered list with
                            // the server's list.
                            await GetConnectionsManual();
                        }
                        else
                        {
                            await DisplayAlert(AppResources.erroroccured, AppResources.errordeletingconnection, AppResources.ok);
                        }
                    }
                    catch
                    {
                        await DisplayAlert(AppResources.erroroccured, AppResources.errordeletingconnection, AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.editsnotallowed, AppResources.admindisableddeleting, AppResources.ok);
            }
        }
        public void SwipeItemManualedit_Invoked(object sender, EventArgs e)
        {
            var swipe = sender as SwipeItem;

            string refkey = swipe.CommandParameter.ToString();
            // Hands the row's refkey and the current Card_Id to EditManual; unlike the delete
            // handlers, it checks neither permission nor network.
            Navigation.PushAsync(new EditManual(refkey, Card_Id));
        }

        private void Export_Clicked(object sender, EventArgs e)
        {
            // Opens the export instructions page on top of this one.
            Navigation.PushAsync(new ExportInstruction());
        }
    }
}
