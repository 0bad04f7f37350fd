/*
 * Lets the signed-in user send a subject and message to the website's contact endpoint, and shows
 * or hides a banner ad based on AdsClass.GetAdId. The send handler locks the button and shows a
 * spinner, checks input and network, posts, reports the result in an alert, then restores the
 * controls.
 */
using Connect.Helpers;
using Connect.Models;
using Connect.Resources;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Contact_Us : ContentPage
	{
		readonly AdsClass AdsClass = new AdsClass();
		public Contact_Us ()
		{
			InitializeComponent ();

			var ids=AdsClass.GetAdId();
			if (ids.ShowAd)
			{
				myAds.AdsId = ids.AdId;
			}
			else
			{
				myAds.IsVisible = false;
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
        }

        private async void Btn_Send_Clicked(object sender, EventArgs e)
        {
			// Disabling the button keeps repeat taps from starting a second send while one is in
			// progress.
			Btn_Send.IsEnabled = false;
            ActivityIndicator.IsVisible=true;
			ActivityIndicator.IsRunning = true;

			// Either field alone is enough; an empty field is then sent as an empty string.
			if (!string.IsNullOrEmpty(TB_Message.Text) || !string.IsNullOrEmpty(TB_Subject.Text))
			{
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
					using HttpClient client = new HttpClient();

					// Both fields travel escaped in the query string, so "Hi there" becomes
					// "Hi%20there", and the body is empty.
					string url = Settings.WebsiteUrl + "user/contactus?Subject=" + Uri.EscapeDataString(TB_Subject.Text ?? "") + "&Message=" + Uri.EscapeDataString(TB_Message.Text ?? "") + "&userid=" + Settings.UserID;

					try
					{
						using var response = await client.PostAsync(url, new StringContent(""));
						if (response.IsSuccessStatusCode)
						{
							await DisplayAlert(AppResources.success , AppResources.msgsent , AppResources.ok);
						}
						else
						{
							await DisplayAlert(AppResources.erroroccured, AppResources.errorsavingdata , AppResources.ok);
						}
					}
					catch
					{
						// Any exception from the post gets the same alert as a non-success status.
						await DisplayAlert(AppResources.erroroccured, AppResources.errorsavingdata , AppResources.ok);
					}
                    
                }
				else
				{
                    await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
				}

            }
			else
			{
                await DisplayAlert(AppResources.nomsgadded, AppResources.pleasetypemsg, AppResources.ok);
			}

            // Every branch reaches this point, but only after its alert is dismissed, so the
            // controls stay locked until then.
            ActivityIndicator.IsRunning = false;
            ActivityIndicator.IsVisible = false;
            Btn_Send.IsEnabled = true;
        }
    }
}
