/*
 * Post-signup page that sets up or hides its ad view when constructed, then either restarts at the
 * shell or opens the Balance page.
 */
using Connect.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignupSuccess : ContentPage
    {
        readonly AdsClass AdsClass = new AdsClass();
        public SignupSuccess()
        {
            InitializeComponent();
            var ad = AdsClass.GetAdId();
            if (ad.ShowAd)
            {
                myAds.AdsId = ad.AdId;
            }
            else
            {
                // With ads off, the view is hidden and AdsId stays unset.
                myAds.IsVisible = false;
            }
        }
        void BtnOK_Clicked(object sender, System.EventArgs e)
        {

            // Replacing MainPage drops this page's navigation stack, so Back cannot return here.
            Application.Current.MainPage = new AppShell();
        }
       
        async void BtnRenew_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new Balance());
        }
    }
}
