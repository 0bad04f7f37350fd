using Connect.Helpers;
using Connect.Resources;
using Connect.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace Connect.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditImage : ContentPage
    {

        MediaFile mediaFile;
        public string Card_Id;
        readonly AdsClass AdsClass = new AdsClass();
        public EditImage(string cardid)
        {
            InitializeComponent();
            Card_Id = cardid;

            var adInfo = AdsClass.GetAdId();
            if (adInfo.ShowAd)
            {
                myAds.AdsId = adInfo.AdId;
            }
            else
            {
                myAds.IsVisible = false;
            }
        }
        private async void Btn_Save_Clicked(object sender, EventArgs e)
        {
            // Save without a picked photo returns silently, before the indicator starts.
            if (mediaFile == null)
            {
                return;
            }

            ActivityInd.IsRunning = true;
            //check if connected
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // The part name and file name are sent wrapped in quotes; the file name is the
                // full local path of the picked photo.
                // Disposing the content also disposes the photo stream.
                using var content = new MultipartFormDataContent
                {
                    { new StreamContent(mediaFile.GetStream()), "\"file\"", $"\"{mediaFile.Path}\"" }
                };
                using HttpClient httpClient = new HttpClient();
                string url = Settings.WebsiteUrl + "card/cardimage/?cardid=" + Card_Id;
                try
                {
                    var response = await httpClient.PostAsync(url, content);
                    var serverresponse = await response.Content.ReadAsStringAsync();

                    if (response.IsSuccessStatusCode)
                    {
                        await DisplayAlert(AppResources.imagesaved, AppResources.imageuploaded, AppResources.ok);
                    }
                    else
                    {
                        // On failure the raw response body is shown to the user as the alert message.
                        await DisplayAlert(AppResources.notsaved, serverresponse, AppResources.ok);
                    }
                }
                catch
                {
                    await DisplayAlert(AppResources.notsaved, AppResources.errorsavingdata, AppResources.ok);
                }

            }
            else
            {
                //notify having no internet
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
            }

            ActivityInd.IsRunning = false;

        }

        private async void Btn_Select_Clicked(object sender, EventArgs e)
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert(AppResources.erroroccured, AppResources.photonotsupported, AppResources.ok);
                return;
            }
            // Photos are scaled so neither side exceeds 300 pixels. The pick is assigned before
            // the null check, so cancelling the picker clears any earlier choice and Save then
            // does nothing until a new photo is picked.
            mediaFile = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                MaxWidthHeight = 300,
            });


            if (mediaFile == null)
            {
                return;
            }

            // The factory reads the field each time the image asks for a stream, so the preview
            // follows whatever mediaFile holds when it loads.
            Img.Source = ImageSource.FromStream(() =>
            {
                return mediaFile.GetStream();
            });


        }

    }
}
