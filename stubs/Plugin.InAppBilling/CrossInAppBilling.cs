// Stand-in for Plugin.InAppBilling, for running on the stand-in phone: no store here, so it
// answers unpaid (PurchaseAsync gives null, as a cancelled purchase); only a test's own call to
// SetPurchaseForTest makes a product count as bought.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public enum PurchaseState
    {
        Purchased,
        Canceled,
        Pending
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public PurchaseState State { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(string message) : base(message)
        {
        }
    }

    public class CrossInAppBilling
    {
        public static CrossInAppBilling Current { get; } = new CrossInAppBilling();

        InAppBillingPurchase testPurchase;

        /// <summary>For tests only: the store answers this purchase for its ProductId (null: none again).</summary>
        public void SetPurchaseForTest(InAppBillingPurchase purchase) => testPurchase = purchase;

        public Task<bool> ConnectAsync(bool enablePendingPurchases) => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType) =>
            Task.FromResult(testPurchase?.ProductId == productId ? testPurchase : null);

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
            Task.FromResult<IEnumerable<InAppBillingPurchase>>(testPurchase == null ? new InAppBillingPurchase[0] : new[] { testPurchase });
    }
}
