/*
 * Holds a full card as the card/get reply gives it. The Card page fills its labels and extras list
 * from it and saves it locally through SaveLocalCode. MobileContacts copies its UserName, Mobile1
 * and Email into the phone's address book.
 */
using System;
using System.Collections.Generic;

namespace Connect.Models
{
    public class CardModel
    {
        public string CardId { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string JobTitle { get; set; }
        public string Company { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string Mobile1 { get; set; }
        public string Mobile2 { get; set; }
        public string Website { get; set; }
        public string OverView { get; set; }
        public string Img { get; set; }
        public string Color { get; set; }
        public string ColorTheme { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public bool IsCurrentLocation { get; set; }
        /// <summary>
        /// The Card page gives each item of this list 90 units of height in its extras list.
        /// </summary>
        public List<CardExtraModel> CardExtras { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
        public int ConnectionsCount { get; set; }
    }
}
