/*
 * Holds a user's balance in cents and the time their subscription ends.
 */
using System;

namespace Connect.Models
{
    public class UserModel
    {
        public int BalanceCents { get; set; }
        public DateTime SubscriptionEndDate { get; set; }
    }
}
