/*
 * A popup page whose subscribe button opens the Balance page on the main navigation stack, then
 * closes itself.
 */
using Connect.Resources;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhyPremiumView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public WhyPremiumView()
        {
            InitializeComponent();
        }

        private async void Btn_Subscribe_Clicked(object sender, EventArgs e)
        {
            // The push on the main page's navigation is awaited before the popup is popped, so
            // Balance is already on the stack when the popup closes.
            await Application.Current.MainPage.Navigation.PushAsync(new Views.Balance());
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
