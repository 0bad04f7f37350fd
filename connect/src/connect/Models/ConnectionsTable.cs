/*
 * Stores a local row pairing a main card id with a contact card id; SQLite numbers each row
 * itself.
 */
using SQLite;

namespace Connect.Models
{
    public class ConnectionsTable
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string MainCardId { get; set; }
        public string ContactCardId { get; set; }
    }
}
