/*
 * Says whether a page shows an ad and which ad unit id to load.
 */
namespace Connect.Models
{
    public class AdReplyModel
    {
        public bool ShowAd { get; set; }
        public string AdId { get; set; }
    }
}
