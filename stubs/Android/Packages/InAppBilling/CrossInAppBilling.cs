// Stand-in for Plugin.InAppBilling: the store answers that nothing is paid for. A purchase is cancelled and the
// owned purchases are those in Purchases, which only a test's own call may fill.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();
    }

    public class InAppBillingImplementation
    {
        /// <summary>The purchases the store reports as owned: none unless a test adds one.</summary>
        public List<InAppBillingPurchase> Purchases { get; } = new List<InAppBillingPurchase>();

        /// <summary>
        /// This always connects, unlike the plugin, which can report that billing is unavailable.
        /// </summary>
        public Task<bool> ConnectAsync() => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) => Task.FromResult(Purchases.ToList().AsEnumerable());

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType) =>
            Task.FromException<InAppBillingPurchase>(new InAppBillingPurchaseException(PurchaseError.UserCancelled));

        public Task FinalizePurchaseAsync(params string[] transactionIdentifier) => Task.CompletedTask;

        /// <summary>
        /// Every requested id comes back as a product with no price, unlike the store, which
        /// returns only the products it knows, with their prices.
        /// </summary>
        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
            Task.FromResult(productIds.Select(id => new InAppBillingProduct { ProductId = id }));
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
        public PurchaseState State { get; set; }
        public bool? IsAcknowledged { get; set; }
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
        public string LocalizedPrice { get; set; }
    }

    public enum ItemType { InAppPurchase, Subscription }

    public enum PurchaseState { Unknown, Purchased, PaymentPending }

    public enum PurchaseError { BillingUnavailable, PaymentInvalid, PaymentNotAllowed, AppStoreUnavailable, UserCancelled }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error) : base(error.ToString()) { PurchaseError = error; }

        public PurchaseError PurchaseError { get; }
    }
}
