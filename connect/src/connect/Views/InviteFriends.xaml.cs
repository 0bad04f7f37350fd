/*
 * Shows the user's RefKey as a friend code and shares it as text through the phone's share sheet.
 * A banner ad from AdsClass sits on the page.
 */
using Connect.Helpers;
using Connect.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InviteFriends : ContentPage
    {
        readonly AdsClass AdsClass = new AdsClass();
        public InviteFriends()
        {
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
            // The user's own key is the code a friend types at sign-up.
            Lbl_FriendCode.Text = Settings.RefKey;
        }

        async void Btn_Share_Clicked(object sender, System.EventArgs e)
        {
            // The shared text is the translated friendcode label, then ": " and RefKey, under the
            // translated invitefriends title.
            await Share.RequestAsync(new ShareTextRequest
            {
                Title = AppResources.invitefriends,
                Text = AppResources.friendcode + ": " + Settings.RefKey
            });
        }
    }
}
