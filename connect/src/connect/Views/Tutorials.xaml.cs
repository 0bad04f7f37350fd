/*
 * Shows a page of tutorials fetched from the web service, with buttons that filter them by
 * language and a tap that opens a tutorial's link in a browser. The constructor sets up the banner
 * and interstitial ads. Every time the page appears, the list is downloaded again. The last
 * downloaded list is kept in ListAll, which both filter handlers read. If a load fails, the user
 * can retry, which calls the loader again recursively.
 */
using Connect.Helpers;
using Connect.Models;
using Newtonsoft.Json;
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
    public partial class Tutorials : ContentPage
    {
        /// <summary>
        /// Holds the unfiltered list from the last successful download. It stays null until one
        /// succeeds, so the filter buttons do nothing before then.
        /// </summary>
        List<TutorialModel> ListAll;
        readonly AdsClass AdsClass = new AdsClass();
        public Tutorials()
        {
            InitializeComponent();
            // The page is its own binding source so the XAML can bind to BackCommand.
            BindingContext = this;
            AdReplyModel ad = AdsClass.GetAdId();
            if (ad.ShowAd)
            {
                myAds.AdsId = ad.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }
            AdReplyModel interstitial = AdsClass.GetInterstitial();
            if (interstitial.ShowAd)
            {
                MarcTron.Plugin.CrossMTAdmob.Current.ShowInterstitial();
                MarcTron.Plugin.CrossMTAdmob.Current.LoadInterstitial(interstitial.AdId);
            }
        }

        /// <summary>
        /// Runs on every appearance, so returning to the page fetches the list again. GetTutorials
        /// catches its own exceptions, so none escape this async void handler.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await GetTutorials();
        }

        /// <summary>
        /// Shows the loading animation, checks connectivity, requests the tutorials for the current
        /// user and shows them all. On failure it shows an alert or a retry prompt. The animation
        /// is hidden on every path that returns normally.
        /// </summary>
        private async Task GetTutorials()
        {
            animation.IsVisible = true;
            animation.AutoPlay = true;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var httpClient = new HttpClient();
                    // Only status 200 counts as success; any other code, even another 2xx such as
                    // 204, leads to the retry prompt below.
                    var response = await httpClient.GetAsync(Settings.WebsiteUrl + "tutorials?userid=" + Settings.UserID);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        List<TutorialModel> tutorials = JsonConvert.DeserializeObject<List<TutorialModel>>(await response.Content.ReadAsStringAsync());
                        ListAll = tutorials;
                        List<TutorialModel> EnList = new List<TutorialModel>();
                        List<TutorialModel> ArList = new List<TutorialModel>();
                        foreach (var item in tutorials)
                        {
                            if(item.Language == "en")
                            {
                                EnList.Add(item);
                            }
                            else if (item.Language == "ar")
                            {
                                ArList.Add(item);
                            }
                        }
                        // The full list is shown at first, with every language mixed together,
                        // until a filter button is pressed.
                        List_Tutorials.ItemsSource = tutorials;
                        List_Tutorials.IsVisible = true;
                    }
                    else
                    {
                        string action = await DisplayActionSheet(Connect.Resources.AppResources.erroroccured, Connect.Resources.AppResources.cancel, Connect.Resources.AppResources.errorloadingdata, Connect.Resources.AppResources.tryagain);
                        if (action == Connect.Resources.AppResources.tryagain)
                        {
                            // A retry nests a whole new load inside this one. After it returns,
                            // this call still runs its last line, which hides the animation again.
                            await GetTutorials();
                        }
                    }
                }
                else
                {
                    await DisplayAlert(Connect.Resources.AppResources.nointernetconnection, Connect.Resources.AppResources.pleaseconnecttry, Connect.Resources.AppResources.ok);
                }
            }
            catch
            {
                // Catches request failures and JSON errors alike and offers the same retry as a
                // non-200 status.
                string action = await DisplayActionSheet(Connect.Resources.AppResources.erroroccured, Connect.Resources.AppResources.cancel, Connect.Resources.AppResources.errorloadingdata, Connect.Resources.AppResources.tryagain);
                if (action == Connect.Resources.AppResources.tryagain)
                {
                    await GetTutorials();
                }
            }
            animation.IsVisible = false;
        }
        private void Btn_ar_Clicked(object sender, EventArgs e)
        {
            if (ListAll == null)
            {
                return;
            }
            List<TutorialModel> ArList = new List<TutorialModel>();
            foreach (var item in ListAll)
            {
                // The comparison is exact and case-sensitive, so a value like "AR" or "ar-SA"
                // matches neither filter.
                if (item.Language == "ar")
                {
                    ArList.Add(item);
                }
            }
            List_Tutorials.ItemsSource = ArList;
            List_Tutorials.IsVisible = true;
        }

        private void Btn_en_Clicked(object sender, EventArgs e)
        {
            if (ListAll == null)
            {
                return;
            }
            List<TutorialModel> EnList = new List<TutorialModel>();
            foreach (var item in ListAll)
            {
                if (item.Language == "en")
                {
                    EnList.Add(item);
                }
            }
            List_Tutorials.ItemsSource = EnList;
            List_Tutorials.IsVisible = true;
        }

        /// <summary>
        /// The getter makes a new Command on each read. It replaces the whole main page with a
        /// fresh AppShell rather than popping back.
        /// </summary>
        public ICommand BackCommand => new Command(() =>
                {
                    Application.Current.MainPage = new AppShell();
                });

        private async void List_Tutorials_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The result is null when the selection is cleared or the item is not a TutorialModel,
            // and both cases are ignored.
            TutorialModel tutorialModel = e.CurrentSelection.FirstOrDefault() as TutorialModel;
            if (tutorialModel == null)
            {
                return;
            }
            await Browser.OpenAsync(tutorialModel.Link, BrowserLaunchMode.SystemPreferred);
        }
    }
}
