/*
 * Shows one contact taken from a shared global view model and turns each tap on the page into a
 * call on global objects. The constructor sets the extras list template, binds the page to
 * Global.contactViewModel and starts a repeating icon animation. Share and save choose between a
 * regular-user flow and a general flow from the contact's Regular_User and MyContact flags. Call,
 * email, website and location actions go to the contact view model, while logout and remove go to
 * Global.profileViewModel.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Connect.Models;
using ZXing.Net.Mobile.Forms;
using ImageCircle.Forms.Plugin;
using Connect.ViewModels;
using System.Net.Http;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ContactPage : ContentPage
    {
        public ContactPage()
        {
            InitializeComponent();
            LV_Extras.ItemTemplate = CreateExtrasTemplate();
            // The binding context is the shared global instance, so the page shows whichever
            // contact that model holds at the time.
            this.BindingContext = Global.contactViewModel;

            var imageTap = new TapGestureRecognizer();
            imageTap.Tapped += OpenShapeImage;
            StartIconAnimation();
        }

        void StartIconAnimation()
        {
            // The timer fires every 8 seconds, and the lottie call is posted to the main thread
            // because it acts on a view.
            new MainThreadTimer(true, TimeSpan.FromSeconds(8f), () =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    lottieanim.PlayAndHide(2000);
                }

                );
                return true;
            });
        }

        private async void OpenShapeImage(object sender, EventArgs e)
        {
            try
            {
                if (this.Img_Contact.Source != null)
                {
                    // The cast works only for file-based image sources; any other source kind
                    // throws, and the catch block below absorbs it.
                    FileImageSource fileSource = (FileImageSource)Img_Contact.Source;
                    string imageFile = fileSource.File;
                    NavigateToImageAsync(imageFile);
                }
            }
            catch (Exception)
            {
            }
        }

        private async void NavigateToImageAsync(string imageUrl)
        {
            // The popup is enabled only after PushAsync has finished placing it on the popup
            // stack.
            Popup_Image popup = new Popup_Image(imageUrl);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
            popup.Enable();

        }


        async void Log_Out()
        {
            Global.profileViewModel.SetLogOut();
        }



        private void ContactViewAgenda(object sender, EventArgs e)
        {
            Global.MainscreenPage.ContactViewAgenda();
        }

        private void ContactViewWebsite(object sender, EventArgs e)
        {
            Global.MainscreenPage.ContactViewWebsite();
        }

        private void ShareContact(object sender, EventArgs e)
        {
            // A Regular_User value of 1 selects the regular-user share flow, and any other value
            // selects the general flow.
            if (Global.contactViewModel.Contact.Regular_User == 1)
            {
                Global.MainscreenPage.ShareContactRegularUser();
            }
            else
            {
                Global.MainscreenPage.ShareContact();
            }
        }

        private void RemoveContact(object sender, EventArgs e)
        {
            Global.profileViewModel.DoRemoveContact();
        }

        private void SaveContact(object sender, EventArgs e)
        {
            // Only a regular user who is not yet a contact goes to the add flow. For example,
            // Regular_User 1 with MyContact 0 adds, while Regular_User 1 with MyContact 1 saves.
            if (Global.contactViewModel.Contact.Regular_User == 1 && Global.contactViewModel.Contact.MyContact == 0)
            {
                Global.MainscreenPage.AddContactRegularUser();
            }
            else
            {

                Global.MainscreenPage.SaveContact();
            }
        }

        /// <summary>
        /// The contact actions below pass straight to the shared contact view model, which acts on
        /// its current contact.
        /// </summary>
        private void CallMobile1(object sender, EventArgs e)
        {
            Global.contactViewModel.DoCallMobile1();
        }

        private void CallMobile2(object sender, EventArgs e)
        {
            Global.contactViewModel.DoCallMobile2();
        }

        private void EmailContact(object sender, EventArgs e)
        {
            Global.contactViewModel.DoEmailContact();
        }

        private void WebsiteContact(object sender, EventArgs e)
        {
            Global.contactViewModel.DoWebsiteContact();
        }

        private void LocationContact(object sender, EventArgs e)
        {
            Global.contactViewModel.DoLocationContact();
        }

    }

}
