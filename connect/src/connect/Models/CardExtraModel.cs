using SQLite;

namespace Connect.Models
{
    public class CardExtraModel
    {
        public int Id { get; set; }
        // SaveExtras finds a row by RefKey and may change its Id, so RefKey is the key.
        [PrimaryKey]
        public string RefKey { get; set; }
        public string Title { get; set; }
        public string Value { get; set; }
        public string CardId { get; set; }
    }
}
