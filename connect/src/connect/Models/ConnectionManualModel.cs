using System;
using SQLite;

namespace Connect.Models
{
    public class ConnectionManualModel
    {
        public int Id { get; set; }
        // SaveConnectionManual finds a row by RefKey and may change its Id, so RefKey is the key.
        [PrimaryKey]
        public string RefKey { get; set; }
        public string CardId { get; set; }
        public string UserName { get; set; }
        public string JobTitle { get; set; }
        public string Company { get; set; }
        public string Website { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Mobile1 { get; set; }
        public string Mobile2 { get; set; }
        public string Img { get; set; }
        public DateTime DateAdded { get; set; }
        public bool IsSavedOnline { get; set; }
    }
}
