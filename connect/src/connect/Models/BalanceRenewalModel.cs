/*
 * Carries a user id, a count of years and a FromBalance flag for a subscription renewal.
 */
namespace Connect.Models
{
    public class BalanceRenewalModel
    {
        public int userid { get; set; }
        public int years { get; set; }
        public bool FromBalance { get; set; }
    }
}
