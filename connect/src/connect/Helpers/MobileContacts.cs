using Connect.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Connect.Helpers
{
    /// <summary>
    /// Saved by the phone's own code: writes one contact into the phone's address book.
    /// </summary>
    public interface IPhoneContacts
    {
        void SaveContact(string name, string mobile, string email);
    }

    /// <summary>
    /// Copies the user's connections into the phone's contacts. The phone is asked once; the
    /// answers are kept in ReadContactsRequest, ReadContactsSaved and ContactsNeverAsk.
    /// </summary>
    public class MobileContacts
    {
        public async void SaveMobileContacts()
        {
            if (Settings.ContactsNeverAsk || Connectivity.NetworkAccess != NetworkAccess.Internet)
                return;
            if (!Settings.ReadContactsSaved)
            {
                Settings.ReadContactsRequest = await Permissions.RequestAsync<Permissions.ContactsRead>() == PermissionStatus.Granted;
                Settings.ReadContactsSaved = await Permissions.RequestAsync<Permissions.ContactsWrite>() == PermissionStatus.Granted;
                // A refusal is remembered, so the user is not asked again.
                Settings.ContactsNeverAsk = !Settings.ReadContactsSaved;
                if (Settings.ContactsNeverAsk)
                    return;
            }
            try
            {
                HttpClient httpClient = new HttpClient();
                var reply = await httpClient.GetStringAsync(Settings.WebsiteUrl + "connection/getconnections?userid=" + Settings.UserID);
                var connections = JsonConvert.DeserializeObject<List<ConnectionReplyModel>>(reply);
                foreach (var connection in connections)
                {
                    var cardReply = await httpClient.GetStringAsync(Settings.WebsiteUrl + "card/get?cardid=" + connection.CardId + "&userid=" + Settings.UserID);
                    var card = JsonConvert.DeserializeObject<CardModel>(cardReply);
                    DependencyService.Get<IPhoneContacts>()?.SaveContact(card.UserName, card.Mobile1, card.Email);
                }
            }
            catch (System.Exception)
            {
                // Syncing is tried again on the next visit to Home.
            }
        }
    }
}
