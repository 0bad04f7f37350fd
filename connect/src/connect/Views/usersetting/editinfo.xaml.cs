/*
 * Shows the signed-in user's stored email and mobile number, and shows or hides an ad view based
 * on what the ad lookup returns.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Connect.Resources;
using Connect.Helpers;
using Connect.Models;

namespace Connect.Views.usersetting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class editinfo : ContentPage
    {
        readonly AdsClass adsClass = new AdsClass();

        public editinfo()
        {
            // Must run first, because it creates the XAML controls that the following lines use.
            InitializeComponent();
            Lbl_Email.Text = Settings.Email;
            Lbl_Mobile.Text = Settings.Mobile;

            // When ShowAd is set, the returned AdId goes to myAds; otherwise the ad view is
            // hidden.
            AdReplyModel ad = adsClass.GetAdId();

            if (ad.ShowAd)
                myAds.AdsId = ad.AdId;
            else
                myAds.IsVisible = false;
        }


        void Btn_SaveEdits_Clicked(System.Object sender, System.EventArgs e)
        {
        }
    }
}
