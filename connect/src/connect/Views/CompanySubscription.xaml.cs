/*
 * Collects a company subscription request, checks it and posts it as JSON to the
 * subscription/company endpoint. On an OK reply the form is hidden and a summary with the returned
 * prices is shown. The order id from that reply is kept in a field so the proceed button can open
 * the payment page in the system browser. The CRM section's visibility follows the switch.
 */
using Connect.Resources;
using System;
using System.ComponentModel.Design;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanySubscription : ContentPage
    {
        /// <summary>
        /// Stays 0 until a successful submit sets it, and Btn_Proceed_Clicked uses whatever value
        /// it holds.
        /// </summary>
        public int OrderId;
        public CompanySubscription()
        {
            InitializeComponent();
        }

        private async void Btn_Submit_Clicked(object sender, EventArgs e)
        {
            ActivityInd.IsRunning = true;
            // The checks run in order with the picker first, so only one alert is shown per tap.
            if (Picker_Years.SelectedIndex == -1)
                await DisplayAlert(AppResources.yearsofsubscription, AppResources.pleaseyearsofsubscription, AppResources.ok);
            else if (string.IsNullOrEmpty(TB_Company.Text) || string.IsNullOrEmpty(TB_Website.Text) || !int.TryParse(TB_Accounts.Text, out _) || string.IsNullOrEmpty(TB_Mobile.Text))
                await DisplayAlert(AppResources.fillform, AppResources.fillbasicfields, AppResources.ok);

            else
            {
                Models.CompanySubscribeModel newvalues = new Models.CompanySubscribeModel();
                newvalues.UserId = Helpers.Settings.UserID;
                newvalues.CompanyName = TB_Company.Text;
                newvalues.CompanyWebsite = TB_Website.Text;
                // The check above has refused text such as "10.5", "abc" or a number above
                // Int32.MaxValue, which the numeric keyboard does not rule out.
                newvalues.AccountsNeeded = Convert.ToInt32(TB_Accounts.Text);
                // The picker item's text must parse as an integer, and this conversion sits
                // outside the try block.
                newvalues.Years = Convert.ToInt32(Picker_Years.SelectedItem.ToString());
                newvalues.Mobile = TB_Mobile.Text;
                newvalues.UseCrm = Switch_UseCRM.IsToggled;
                // The CRM name and website are sent even when the switch is off.
                newvalues.CrmName = TB_CRMName.Text;
                newvalues.CrmWebsite = TB_CRMWebsite.Text;

                HttpClient client = new HttpClient();
                HttpContent content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(newvalues));
                var apiurl = Helpers.Settings.WebsiteUrl + "subscription/company";
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                try
                {
                    var response = await client.PostAsync(apiurl, content);
                    // The body is deserialized before the status is checked, so a body that is not
                    // JSON throws into the catch and shows the same alert as a non-OK status.
                    Models.CompanySubscribeReplyModel reply = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.CompanySubscribeReplyModel>(await response.Content.ReadAsStringAsync());
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {

                        Stack_Main.IsVisible = false;
                        Stack_Proceed.IsVisible = true;

                        Lbl_Company.Text = TB_Company.Text;
                        Lbl_Accounts.Text = TB_Accounts.Text;
                        // Btn_Proceed_Clicked builds the payment link from this value.
                        OrderId = reply.OrderId;
                        // Each amount is followed by a space and the currency, so a Subtotal of
                        // 100 with Currency "USD" shows "100 USD".
                        Lbl_Subtotal.Text = reply.Subtotal.ToString() + " " + reply.Currency;
                        Lbl_Discount.Text = reply.Discount.ToString() + " " + reply.Currency;
                        Lbl_Total.Text = reply.Total.ToString() + " " + reply.Currency;
                    }
                    else
                        await DisplayAlert(AppResources.erroroccured, AppResources.errorloadingdata, AppResources.ok);
                }
                catch
                {
                    await DisplayAlert(AppResources.erroroccured, AppResources.errorloadingdata, AppResources.ok);
                }
            }
            // Reached after a validation alert and after the request, whether it succeeded or its
            // failure was caught.
            ActivityInd.IsRunning = false;
        }

        

        private void Switch_UseCRM_Toggled(object sender, ToggledEventArgs e)
        {
            if (Switch_UseCRM.IsToggled)
                Stack_CRM.IsVisible = true;
            else
                Stack_CRM.IsVisible = false;
        }

        private async void Btn_Proceed_Clicked(object sender, EventArgs e)
        {
            // The ref key and order id are appended to the query string as they are.
            await Browser.OpenAsync("https://billing.example/pay?refkey=" + Helpers.Settings.RefKey + "&orderid=" + OrderId.ToString(), BrowserLaunchMode.SystemPreferred);
        }
    }
}
