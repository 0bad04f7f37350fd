/*
 * Edits one manually entered connection and saves it to the server and local storage. When the
 * page appears it loads a stored record by its ref key or makes a new model, and the save handler
 * later reads that model's Id, CardId and RefKey. Saving builds a fresh model from the text boxes
 * and posts it as JSON when there is internet. It then stores the model locally and closes the
 * page. Offline, it only shows an alert.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Connect.Helpers;
using Connect.Models;
using Connect.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Connect.Views
{
    public partial class EditManual : ContentPage
    {
        public string RefKey;
        /// <summary>
        /// Set only in OnAppearing, so the save handler needs the page to have appeared first.
        /// </summary>
        public ConnectionManualModel ManualModel;
        public string CardId;
        readonly SaveLocalCode localCode = new SaveLocalCode();

        public EditManual(string refkey, string cardid)
        {
            InitializeComponent();
            RefKey = refkey;
            CardId = cardid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Three cases. A stored record is shown and kept with its Id. A given key with no
            // stored record gets a new model using that key. No key at all gets a freshly
            // generated key.
            if (!string.IsNullOrEmpty(RefKey))
            {
                var manual = localCode.GetConnectionManual(RefKey);
                if (manual != null)
                {
                    ShowFields(manual);
                    ManualModel = manual;
                }
                else
                {
                    ManualModel = new ConnectionManualModel
                    {
                        Id = 0,
                        CardId = CardId,
                        RefKey = RefKey,
                    };
                }
            }
            else
            {
                ManualModel = new ConnectionManualModel
                {
                    Id = 0,
                    CardId = CardId,
                    RefKey = GenerateIds.GetUniqueid(),
                };
            }
        }

        /// <summary>
        /// Runs only when a stored record exists, so new entries start with empty fields.
        /// </summary>
        void ShowFields(ConnectionManualModel manualModel)
        {
            TB_Name.Text = manualModel.UserName;
            TB_Title.Text = manualModel.JobTitle;
            TB_Company.Text = manualModel.Company;
            TB_Email.Text = manualModel.Email;
            TB_Mobile1.Text = manualModel.Mobile1;
            TB_Mobile2.Text = manualModel.Mobile2;
            TB_Address.Text = manualModel.Address;
            TB_Website.Text = manualModel.Website;
        }

        async void Btn_SaveChanges_Clicked(System.Object sender, System.EventArgs e)
        {
            // Identity fields come from ManualModel so the save replaces the same record, while
            // all other fields come from the text boxes.
            var updatedModel = new ConnectionManualModel
            {
                Id = ManualModel.Id,
                UserName = TB_Name.Text,
                JobTitle = TB_Title.Text,
                Company = TB_Company.Text,
                Email = TB_Email.Text,
                Mobile1 = TB_Mobile1.Text,
                Mobile2 = TB_Mobile2.Text,
                Address = TB_Address.Text,
                Website = TB_Website.Text,
                CardId = ManualModel.CardId,
                IsSavedOnline = false,
                DateAdded = DateTime.UtcNow.AddHours(2),
                RefKey = ManualModel.RefKey,
            };
            // Without internet nothing is stored, and the page stays open so the typed values are
            // kept.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(updatedModel));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                var client = new HttpClient();
                try
                {
                    HttpResponseMessage httpResponse = await client.PostAsync($"{Settings.WebsiteUrl}connection/manual", content);
                    // A non-success status other than BadRequest shows no alert but still falls
                    // through to the local save.
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Connection Saved", AppResources.connectioncreated, AppResources.ok);
                        // Set before the local save below, so only a successful post is stored as
                        // online.
                        updatedModel.IsSavedOnline = true;
                    }
                    else if (httpResponse.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        await DisplayAlert(AppResources.notadded, AppResources.notaddedmsg, AppResources.ok);
                    }
                }
                catch
                {
                    await DisplayAlert(AppResources.notadded, AppResources.notaddedmsg, AppResources.ok);
                }
                // This runs after any server reply or failed request, not only a successful one.
                // IsSavedOnline stays false unless the post succeeded, which tells a failed upload
                // apart from a stored one.
                localCode.SaveConnectionManual(updatedModel);
                await Navigation.PopAsync();
            }
            else
            {
                // No local copy is written on this path, unlike every outcome of the online path.
                await DisplayAlert(AppResources.nointernetconnection, AppResources.pleaseconnecttry, AppResources.ok);
            }
        }
    }
}
