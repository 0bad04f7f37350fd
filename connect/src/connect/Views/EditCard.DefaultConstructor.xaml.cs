/*
 * Builds the page from its XAML, then sets its ad view's id from an app-wide resource.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml; using Connect.Resources; using System.Globalization;

namespace Connect.Views
{
    public partial class EditCard : ContentPage
    {
        public EditCard()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates myAds; OnPlatform converts to the
            // current platform's string.
            myAds.AdsId = (OnPlatform<string>)Application.Current.Resources["contentpage"];
        }
    }
}
