/*
 * Chooses the application's first page from persisted settings and keeps the UI culture and theme
 * in step with them through the app lifecycle. Both constructors follow one route: with no saved
 * language the user picks one first, and otherwise the saved culture is applied while the
 * onboarding flag and stored user id choose between onboarding, sign-in and the shell. The resume
 * and sleep overrides reapply culture and theme and attach or detach the system theme-change
 * handler, which reapplies the theme on the main thread.
 */
using Connect.Helpers;
using Connect.Resources;
using Connect.Views;
using Plugin.FirebasePushNotification;
using Sharpnado.Shades;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            Sharpnado.Shades.Initializer.Initialize(false, false);
            TheTheme.SetTheme();
            // The language check comes first because the culture set below is built from the same
            // setting.
            if (string.IsNullOrEmpty(Settings.Language))
                MainPage = new NavigationPage(new Language());
            else
            {
                AppResources.Culture = new CultureInfo(Settings.Language);
                if (Settings.OnBoardingShown) 
                {
                    // A UserID of 0, the setting's default, counts as signed out and leads to
                    // SignIn.
                    if (Settings.UserID == 0)
                        MainPage = new NavigationPage(new SignIn());
                    else
                        MainPage = new AppShell();
                }
                else
                    MainPage = new NavigationPage(new OnBoarding());

            }

            // Subscriptions go on the shared Current instance, so each App constructed adds
            // another pair.
            CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;
            CrossFirebasePushNotification.Current.OnNotificationOpened += Current_OnNotificationOpened;
        }

        private void Current_OnNotificationOpened(object source, FirebasePushNotificationResponseEventArgs e)
        {
        }

        private void Current_OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs e)
        {
        }

        public App(string databaselocation)
        {
            // Stored before any page is built, since page constructors open the database.
            DBLocation = databaselocation;
            InitializeComponent();
            TheTheme.SetTheme();
            Sharpnado.Shades.Initializer.Initialize(false, false);
            if (string.IsNullOrEmpty(Settings.Language))
                MainPage = new NavigationPage(new Language());
            else
            {
                AppResources.Culture = new CultureInfo(Settings.Language);
                if (Settings.OnBoardingShown)
                {
                    if (Settings.UserID == 0)
                        MainPage = new NavigationPage(new SignIn());
                    else
                        MainPage = new AppShell();
                }
                else
                    MainPage = new NavigationPage(new OnBoarding());

            }
            CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;
            CrossFirebasePushNotification.Current.OnNotificationOpened += Current_OnNotificationOpened;
        }

        protected override void OnStart()
        {
            // Sends first launch through the resume path, so culture, theme and the theme-change
            // subscription are set up in one place.
            OnResume();
        }

        protected override void OnSleep()
        {
            AppResources.Culture = new CultureInfo(Settings.Language);
            TheTheme.SetTheme();
            // Pairs with the += in OnResume so repeated sleep and resume cycles do not stack
            // handlers.
            RequestedThemeChanged -= App_RequestedThemeChanged;
        }

        protected override void OnResume()
        {
            // With no saved language the setting is empty, which gives the invariant culture.
            AppResources.Culture = new CultureInfo(Settings.Language);
            TheTheme.SetTheme();
            RequestedThemeChanged += App_RequestedThemeChanged;
        }

        private void App_RequestedThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
            // Queues SetTheme onto the main thread, so theme resources are updated there whatever
            // thread raised the event.
            MainThread.BeginInvokeOnMainThread(() => 
            {
                TheTheme.SetTheme();
            });
        }
    }
}
