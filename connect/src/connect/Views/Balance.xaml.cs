/*
 * Runs the screen that shows the user's account balance and subscription end date and lets them
 * renew or withdraw. On each appearance it fetches the user record and then the plan list from the
 * web service, toggling between a loading animation, the main panel and an error label. Picking a
 * plan branches by platform: on Android it either opens the external payment page or reveals a
 * choice between paying from balance and paying by card; on iOS it buys through the store and then
 * reports the order to the server. The selected plan and the fetched balance live in two public
 * fields that later handlers read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Connect.Helpers;
using Connect.Models;
using Connect.Resources;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Connect.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Balance : ContentPage
    {
        #region Init
        /// <summary>
        /// Supplies the ad configuration read once in the constructor.
        /// </summary>
        readonly AdsClass AdsClass = new AdsClass();
        /// <summary>
        /// Balance in cents as last returned by GetBalance; stays 0 until the first successful
        /// fetch, so Withdraw and plan selection compare against 0 before then.
        /// </summary>
        public int balancecents;
        /// <summary>
        /// Holds the PlanId of the last selected plan; the renewal handlers send it as the number
        /// of years, so it must be set by CollectionView_SelectionChanged before they run.
        /// </summary>
        public int selectedyears;
        public Balance()
        {
            InitializeComponent();
            
            // The page is its own binding source so the XAML can bind to BackCommand.
            BindingContext = this;
            
            AdReplyModel AdConfig = AdsClass.GetAdId();
            // When ads are disabled the ad view is hidden rather than given an id.
            if (AdConfig.ShowAd)
            {
                myAds.AdsId = AdConfig.AdId;
            }
            else { myAds.IsVisible = false; }
        }
        #endregion

        #region Overriden events
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The two fetches run one after the other, so the plan list request starts only after
            // the balance request has finished.
            await GetBalance();
            await GetPlans();
            // The count check keeps a second Subscribe button from being added each time the page
            // reappears; only Android gets the button.
            if (ToolbarItems.Count == 0 && Device.RuntimePlatform == "Android")
            {
                ToolbarItem Btn_Subscribe = new ToolbarItem
                {
                    Text = AppResources.gopremium,
                };
                ToolbarItems.Add(Btn_Subscribe);
                Btn_Subscribe.Clicked += Btn_Subscribe_Clicked;
            }
        }

        async Task GetBalance()
        {
            // Hides the main panel and error label and starts the animation; the animation is
            // stopped at the end on every path, including the no-internet alert.
            MainStack.IsVisible = false;
            Lbl_error.IsVisible = false;
            animation.IsVisible = true;
            animation.AutoPlay = true;


            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                HttpClient client = new HttpClient();
                string URL = Settings.WebsiteUrl + "user/getuser?userid=" + Settings.UserID.ToString();


                try
                {
                    HttpResponseMessage response = await client.GetAsync(URL);
                    string responsecontent = await response.Content.ReadAsStringAsync();
                    if (response.StatusCode == HttpStatusCode.OK)
                    {

                        // The server returns amounts in cents; for example BalanceCents 12345
                        // becomes 123.45 and is shown as "EGP 123.45".
                        var userdetails = JsonConvert.DeserializeObject<UserModel>(responsecontent);
                        balancecents = userdetails.BalanceCents;

                        Lbl_Balance.Text = "EGP " + Math.Round((decimal)balancecents / 100, 2).ToString();
                        Lbl_DateEnd.Text = userdetails.SubscriptionEndDate.ToShortDateString();
                        // Caches the server's end date in Settings, replacing any locally adjusted
                        // value such as the one set by RenewByBalance_Tapped.
                        Settings.SubscriptionEndDate = userdetails.SubscriptionEndDate;
                        MainStack.IsVisible = true;
                    }
                    else
                    {
                        Lbl_error.IsVisible = true;
                    }
                }
                catch
                {
                    Lbl_error.IsVisible = true;
                }
            }
            else
            {
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
            }


            animation.IsVisible = false;
            animation.AutoPlay = false;
        }


        async Task GetPlans()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                HttpClient client = new HttpClient();
                string URL = Settings.WebsiteUrl + "subscription/getplans";


                try
                {
                    HttpResponseMessage response = await client.GetAsync(URL);
                    string responsecontent = await response.Content.ReadAsStringAsync();
                    if (response.StatusCode == HttpStatusCode.OK)
                    {

                        // Display names are overwritten by position, so the list is expected to
                        // hold at least three plans in one-, two- and three-year order; a shorter
                        // list throws and the catch shows the error label.
                        var plans = JsonConvert.DeserializeObject<List<PlanModel>>(responsecontent);
                        if (Settings.Language == "ar")
                        {
                            plans[0].PlanName = "اشترك لمدة عام";
                            plans[1].PlanName = "اشترك لمدة عامين";
                            plans[2].PlanName = "اشترك ثلاثة اعوام";
                        }
                        else
                        {
                            plans[0].PlanName = "subscribe 1 year";
                            plans[1].PlanName = "subscribe 2 years";
                            plans[2].PlanName = "subscribe 3 years";
                        }
                        foreach (var plan in plans)
                        {
                            // Same cents-to-currency conversion as the balance; a DiscountedCost
                            // of 9999 shows as "99.99 EGP".
                            plan.DiscountedCostView = Math.Round((decimal)plan.DiscountedCost / 100, 2).ToString() + " EGP";
                            plan.OriginalCostView = Math.Round((decimal)plan.OriginalCost / 100, 2).ToString() + " EGP";
                        }


                        CV_Plans.ItemsSource = plans;
                        // Shows the main panel on success even if GetBalance failed just before,
                        // so the error label and the panel can be visible together.
                        MainStack.IsVisible = true;
                    }
                    else
                    {
                        Lbl_error.IsVisible = true;
                    }
                }
                catch
                {
                    Lbl_error.IsVisible = true;
                }
            }
            else
            {
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
            }

        }


        async void Btn_Subscribe_Clicked(object sender, EventArgs e)
        {
            // Shows the premium explanation as a popup over the page rather than a navigation
            // push.
            await PopupNavigation.Instance.PushAsync(new WhyPremiumView());
        }




        /// <summary>
        /// Each read creates a new Command; running it replaces the whole main page with a fresh
        /// AppShell instead of popping this page.
        /// </summary>
        public ICommand BackCommand
        {
            get
            {
                return new Command(() =>
                {
                    Xamarin.Forms.Application.Current.MainPage = new AppShell();
                });
            }
        }
        #endregion

        #region other events
        async void Btn_SubscribeOptions_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CompanySubscription());
        }
        #endregion

        #region Balance withdrawal events
        /// <summary>
        /// Tapping the error label retries only the balance fetch, not the plan list.
        /// </summary>
        async void LblError_Tapped(object sender, EventArgs e)
        {
            await GetBalance();
        }




        /// <summary>
        /// All four withdrawal methods share the same handler logic and differ only in the element
        /// tapped.
        /// </summary>
        async void OrangeCash_Tapped(object sender, EventArgs e)
        {
            await Withdraw();
        }

        async void VodafoneCash_Tapped(object sender, EventArgs e)
        {
            await Withdraw();
        }

        async void EtisalatCash_Tapped(object sender, EventArgs e)
        {
            await Withdraw();
        }

        async void BankTransfer_Tapped(object sender, EventArgs e)
        {
            await Withdraw();
        }

        async Task Withdraw()
        {
            // 30000 cents is 300.00 in the displayed currency; below that the user is told the
            // threshold is not reached, and at or above it only an informational alert is shown.
            if (balancecents >= 30000)
            {
                await DisplayAlert(AppResources.underdevelopment, AppResources.withdrawalunderdevelopment, AppResources.ok);

            }
            else
            {
                await DisplayAlert(AppResources.thresholdnotreached, AppResources.atleast300, AppResources.ok);
            }
        }
        #endregion

        #region Subscription options
        async void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Device.RuntimePlatform == "Android")
            {

                // Android path: the selected item is used as a PlanModel and its PlanId becomes
                // the years value.
                var plan = e.CurrentSelection.FirstOrDefault() as PlanModel;


                selectedyears = plan.PlanId;


                // If the balance cannot cover the discounted price, for example 5000 cents against
                // 10000, the external payment page opens with the referral key and plan id and the
                // method choice is skipped.
                if (balancecents < plan.DiscountedCost)

                {
                    await Browser.OpenAsync("https://pay.example/pay?refkey=" + Settings.RefKey + "&renew=" + selectedyears.ToString(), BrowserLaunchMode.SystemPreferred);
                    return;
                }

                // Otherwise the main panel is swapped for the renew-method choice, where
                // RenewByBalance_Tapped or RenewByCredit_Tapped continue with selectedyears.
                StackRenewMethod.IsVisible = true;
                MainStack.IsVisible = false;
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                var iosplan = e.CurrentSelection.FirstOrDefault() as PlanModel;
                // A cleared selection leaves selectedyears at its previous value.
                if (iosplan != null)
                    selectedyears = iosplan.PlanId;

                // The store product id is "1000" followed by the plan id, so plan 1 gives "10001",
                // the id Btn_Restore_Clicked checks.
                var selected = "1000" + selectedyears.ToString();

                try
                {
                    var purchase = await CrossInAppBilling.Current.PurchaseAsync(selected, ItemType.Subscription);
                    if (purchase == null)
                    {
                        await DisplayAlert("Purchase Failed", "Please try again later", "ok");
                        return;
                    }
                    // Only a Purchased state is reported to the server; any other state is shown
                    // to the user by name.
                    if (purchase.State == PurchaseState.Purchased)
                    {
                        RenewAppleSuccess(purchase.Id);
                        return;
                    }
                    await DisplayAlert(purchase.State.ToString(), "", "ok");
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Error Occurred", ex.Message, "ok");
                }
            }
        }

        async void RenewByBalance_Tapped(object sender, EventArgs e)
        {
            animation.IsVisible = true;
            animation.AutoPlay = true;
            // Hides the method choice immediately; on failure the main panel stays hidden until
            // GetBalance or the error label changes visibility.
            StackRenewMethod.IsVisible = false;

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {

                // Sends the user id and the selected plan id as years, with FromBalance set so the
                // server deducts from the stored balance.
                BalanceRenewalModel balancerenewalmodel = new BalanceRenewalModel
                {
                    userid = Settings.UserID,
                    years = selectedyears,
                    FromBalance = true
                };
                HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(balancerenewalmodel), System.Text.Encoding.UTF8, "application/json");
                httpContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");


                HttpClient client = new HttpClient();
                string URL = Settings.WebsiteUrl + "subscription/balancerenewal";

                try
                {
                    HttpResponseMessage response = await client.PostAsync(URL, httpContent);
                    string responsecontent = await response.Content.ReadAsStringAsync();
                    if (response.StatusCode == HttpStatusCode.OK)
                    {

                        MainStack.IsVisible = true;
                        // Extends the cached end date by the plan years right away; the GetBalance
                        // call that follows replaces it with the server's value when that fetch
                        // succeeds.
                        Settings.SubscriptionEndDate = Settings.SubscriptionEndDate.AddYears(selectedyears);
                        await DisplayAlert(AppResources.renewalsuccess, AppResources.newsubsadded, AppResources.ok);
                        await GetBalance();

                    }
                    else
                    {
                        Lbl_error.IsVisible = true;
                        // The raw response body is appended to the failure message so the server's
                        // reason is shown to the user.
                        await DisplayAlert(AppResources.renewalfailed, AppResources.newsubsfailed + responsecontent, AppResources.ok);

                    }
                }
                catch
                {
                    Lbl_error.IsVisible = true;
                    await DisplayAlert(AppResources.renewalfailed, AppResources.errortryagain, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
            }

            animation.IsVisible = false;
            animation.AutoPlay = false;
        }
        /// <summary>
        /// Reports a completed store purchase to the server; the user id, years and store order id
        /// all travel in the query string, and the body carries no fields.
        /// </summary>
        async void RenewAppleSuccess(string orderid)
        {
                animation.IsVisible = true;
                animation.AutoPlay = true;
                StackRenewMethod.IsVisible = false;

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {



                    HttpContent httpContent = new StringContent(JsonConvert.SerializeObject(""), System.Text.Encoding.UTF8, "application/json");
                    httpContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");


                    HttpClient client = new HttpClient();
                    string URL = Settings.WebsiteUrl + "subscription/applepay?userid=" + Settings.UserID.ToString() + "&years=" + selectedyears.ToString() + "&orderid=" + orderid;

                    try
                    {
                        HttpResponseMessage response = await client.PostAsync(URL, httpContent);
                        string responsecontent = await response.Content.ReadAsStringAsync();
                        if (response.StatusCode == HttpStatusCode.OK)
                        {

                        
                            MainStack.IsVisible = true;
                            // Keeps the method choice hidden in case it was shown by an earlier
                            // Android-style flow.
                            StackRenewMethod.IsVisible = false;

                            await DisplayAlert(AppResources.renewalsuccess, AppResources.newsubsadded, AppResources.ok);
                            await GetBalance();

                        }
                        else
                        {
                            Lbl_error.IsVisible = true;
                            await DisplayAlert(AppResources.renewalfailed, AppResources.newsubsfailed + responsecontent, AppResources.ok);

                        }
                    }
                    catch
                    {
                        Lbl_error.IsVisible = true;
                        await DisplayAlert(AppResources.renewalfailed, AppResources.errortryagain, AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
                }

                animation.IsVisible = false;
                animation.AutoPlay = false;
        }


        async void RenewByCredit_Tapped(object sender, EventArgs e)
        {


            // Card renewal hands payment to the external page in the system browser; the page
            // itself does not wait for or check the result.
            await Browser.OpenAsync("https://pay.example/pay?refkey=" + Settings.RefKey + "&renew=" + selectedyears.ToString(), BrowserLaunchMode.SystemPreferred);
        }
        #endregion

        async void Btn_Restore_Clicked(object sender, EventArgs e)
        {
            // Checks only the "10001" product, the id built for plan 1 in
            // CollectionView_SelectionChanged.
            await WasItemPurchased("10001");
        }




        /// <summary>
        /// Connects to the store, lists in-app purchases and returns true when any has the given
        /// product id; a null purchase list counts as not purchased.
        /// </summary>
        public async Task<bool> WasItemPurchased(string productId)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                // A failed connection returns false without an alert; the finally block still
                // disconnects.
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {
                    //Couldn't connect
                    return false;
                }

                //check purchases
                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                if (purchases?.Any(p => p.ProductId == productId) ?? false)
                {
                    //Purchase restored. Access to our service.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // Billing-specific failures show their own message, while any other exception gets
                // a generic loading error.
                await DisplayAlert(AppResources.erroroccured, "Error: " + purchaseEx.Message, AppResources.ok);
            }
            catch (Exception)
            {
                await DisplayAlert(AppResources.erroroccured, AppResources.errorloadingdata, AppResources.ok);
            }
            finally
            {
                // Runs on every exit path, including the early returns inside the try.
                await billing.DisconnectAsync();
            }
            // Reached only after one of the catch blocks has shown its alert.
            return false;
        }


        /// <summary>
        /// Returns from the renew-method choice to the main panel without changing selectedyears.
        /// </summary>
        private void Label_ShowMainStack_Tapped(object sender, EventArgs e)
        {
            StackRenewMethod.IsVisible = false;
            MainStack.IsVisible = true;
        }
    }
}
