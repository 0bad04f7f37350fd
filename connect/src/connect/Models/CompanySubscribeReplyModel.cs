/*
 * Carries a priced company-subscription order: its id, subtotal, discount, total, and the currency
 * they are in.
 */
namespace Connect.Models
{
    public class CompanySubscribeReplyModel
    {
        public int OrderId { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Discount { get; set; }
        public decimal Total { get; set; }
        public string Currency { get; set; }
    }
}
