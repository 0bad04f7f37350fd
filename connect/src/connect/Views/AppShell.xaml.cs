/*
 * Acts as the app's Shell: it lays the page out right to left when the stored language is "ar",
 * shows the app version, and turns Firebase push messages into alerts. Received and opened
 * messages go through the same fallback chain. First a "Notif" text is shown. If that throws, a
 * "link" is offered in the browser. If that also throws, a "card" is offered as a ContactPage. A
 * static field keeps exactly one shell subscribed to the push plugin, and logout clears stored
 * credentials and returns to sign-in.
 */
using Connect.Helpers;
using Connect.Resources;
using Plugin.FirebasePushNotification;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Holds the shell whose handlers are currently attached to the push plugin, so the next
        /// constructed shell can detach them before attaching its own.
        /// </summary>
        static AppShell subscribedShell;

        public AppShell()
        {
            if (Settings.Language == "ar")
                FlowDirection = FlowDirection.RightToLeft;
            InitializeComponent();
            // Track records the running version in the version history; CurrentVersion, read on
            // the next line, reports that version.
            VersionTracking.Track();
            ItemVersion.Text = AppResources.version + " " + VersionTracking.CurrentVersion;
            // Only the newest shell handles push messages, so one message raises one alert.
            if (subscribedShell != null)
            {
                CrossFirebasePushNotification.Current.OnNotificationReceived -= subscribedShell.Current_OnNotificationReceived;
                CrossFirebasePushNotification.Current.OnNotificationOpened -= subscribedShell.Current_OnNotificationOpened;
            }
            subscribedShell = this;
            CrossFirebasePushNotification.Current.OnNotificationReceived += Current_OnNotificationReceived;
            CrossFirebasePushNotification.Current.OnNotificationOpened += Current_OnNotificationOpened;
        }

        /// <summary>
        /// Each catch moves on to the next key: a payload without "Notif" makes the indexer throw,
        /// so "link" is tried, then "card". If none of the keys is present, the innermost empty
        /// catch ends the handler without any alert.
        /// </summary>
        private async void Current_OnNotificationReceived(object source, FirebasePushNotificationDataEventArgs e)
        {
            
            try
            {
                await DisplayAlert(AppResources.notificationrecieved, e.Data["Notif"].ToString(), "Ok");
            }
            catch
            {
                string link;
                try
                {
                    link = e.Data["link"].ToString();

                    if (await DisplayAlert(AppResources.notificationrecieved, AppResources.wouldyouopenlink, AppResources.ok, AppResources.cancel))
                    {
                        await Browser.OpenAsync(link, BrowserLaunchMode.SystemPreferred);
                    }
                }
                catch
                {
                    try
                    {
                        link = e.Data["card"].ToString();

                        if (await DisplayAlert(AppResources.notificationrecieved, AppResources.wouldyouopencard, AppResources.ok, AppResources.cancel))
                        {
                            // The card value is passed unchanged as ContactPage's first argument.
                            await Navigation.PushAsync(new ContactPage(link, false));
                        }
                    }
                    catch
                    {

                    }
                }
            }

        }

        /// <summary>
        /// Runs the same Notif, link, card fallback as the received handler, but for a notification
        /// the user has opened.
        /// </summary>
        private async void Current_OnNotificationOpened(object source, FirebasePushNotificationResponseEventArgs e)
        {
            try
            {
                await DisplayAlert(AppResources.notificationrecieved, e.Data["Notif"].ToString(), AppResources.ok);
            }
            catch
            {
                try
                {
                    string link = e.Data["link"].ToString();
                    if (await DisplayAlert(AppResources.notificationrecieved, AppResources.wouldyouopenlink, AppResources.ok, AppResources.cancel))
                    {
                        await Browser.OpenAsync(link, BrowserLaunchMode.SystemPreferred);
                    }
                }
                catch
                {
                    try
                    {
                        string card = e.Data["card"].ToString();
                        if (await DisplayAlert(AppResources.notificationrecieved, AppResources.wouldyouopencard, AppResources.ok, AppResources.cancel))
                        {
                            await Navigation.PushAsync(new ContactPage(card, false));
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Zeroes the user ID and empties the key, email and password in Settings, then deletes
        /// every value saved through SaveLocalCode. Finally it replaces MainPage with a sign-in
        /// page wrapped in a new NavigationPage, so this shell is no longer shown.
        /// </summary>
        private void Btn_Logout_Clicked(object sender, EventArgs e)
        {
            Settings.UserID = 0;
            Settings.RefKey = "";
            Settings.Email = "";
            Settings.Password = "";
            var saveLocal = new SaveLocalCode();
            saveLocal.DeleteAllSavedValues();
            Application.Current.MainPage = new NavigationPage(new SignIn());
        }

        async void ViewWebsite_Tapped(object sender, System.EventArgs e)
        {
            // Opens a fixed site address in the platform's preferred browser.
            await Browser.OpenAsync("https://app-site.example/", BrowserLaunchMode.SystemPreferred);
        }
    }
}
