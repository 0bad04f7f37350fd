using Connect.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoarding : ContentPage
    {
        readonly AdsClass AdsClass = new AdsClass();
        public OnBoarding()
        {
            // Set before InitializeComponent so the page is built right-to-left for Arabic, as
            // AppShell does.
            if (Settings.Language == "ar")
                FlowDirection = FlowDirection.RightToLeft;
            InitializeComponent();
            var ad = AdsClass.GetAdId();
            if (ad.ShowAd)
            {
                myAds.AdsId = ad.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }
        }

        void BtnNext_Clicked(object sender, System.EventArgs e)
        {
            // Marked as seen so App starts on sign-in from now on.
            Settings.OnBoardingShown = true;
            Application.Current.MainPage = new NavigationPage(new SignIn()) { FlowDirection = FlowDirection };
        }
    }
}
