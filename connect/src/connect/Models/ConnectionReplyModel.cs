/*
 * Holds one connection as the server lists it: a card's id, name, title, image and colors, with
 * the connection id and the time it was made. MobileContacts fetches each listed card in full by
 * its CardId.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Connect.Models
{
    public class ConnectionReplyModel
    {
        public int ConnId { get; set; }
        public string CardId { get; set; }
        public string UserName { get; set; }
        public string JobTitle { get; set; }
        public string Img { get; set; }
        public string Color { get; set; }
        public string ColorTheme { get; set; }
        public DateTime DateConnected { get; set; }
        // Set by the Connections page from ColorTheme.
        [JsonIgnore]
        public LinearGradientBrush GradientBrush { get; set; }
    }
}
