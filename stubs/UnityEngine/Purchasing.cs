// Stand-in for the Unity engine, written from this project's calls: the app store, reduced to the calls the
// store kit makes. It answers unpaid: a purchase fails and a restore finds nothing, unless a test's own call
// marked the product as bought. Prices are the ones the host gave.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        void OnInitializeFailed(string error);
        void OnPurchaseSucceeded(Product product);
        void OnPurchaseFailed(Product product, string reason);
    }

    public interface IStoreController
    {
        Product GetProduct(string productId);
        void InitiatePurchase(string productId);
        void RestoreTransactions(Action<bool> onRestored);
    }

    public class Product
    {
        public string id;
        public string localizedPriceString;
        public decimal localizedPrice;
        public string receipt;
    }

    public static class UnityPurchasing
    {
        static readonly Dictionary<string, KeyValuePair<string, decimal>> prices = new Dictionary<string, KeyValuePair<string, decimal>>();
        static readonly HashSet<string> bought = new HashSet<string>();

        internal static void Clear() { prices.Clear(); bought.Clear(); }

        public static void Initialize(IStoreListener listener, params string[] productIds)
        {
            var ids = new List<string>();
            if (productIds != null) foreach (string id in productIds) if (!string.IsNullOrEmpty(id) && !ids.Contains(id)) ids.Add(id);
            Engine.Schedule(() =>
            {
                if (!Alive(listener)) return;
                if (ids.Count == 0) listener.OnInitializeFailed("NoProductsAvailable");
                else listener.OnInitialized(new Controller(listener, ids));
            });
        }

        public static void SetPrice(string productId, string priceString, decimal price) =>
            prices[productId] = new KeyValuePair<string, decimal>(priceString, price);

        public static void MarkBought(string productId) => bought.Add(productId);

        static bool Alive(IStoreListener l) => l != null && (!(l is Object o) || o != null);

        sealed class Controller : IStoreController
        {
            readonly IStoreListener listener;
            readonly List<string> ids;
            readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

            public Controller(IStoreListener listener, List<string> ids) { this.listener = listener; this.ids = ids; }

            public Product GetProduct(string productId)
            {
                if (productId == null || !ids.Contains(productId)) return null;
                if (!products.TryGetValue(productId, out Product p)) products[productId] = p = new Product { id = productId };
                if (prices.TryGetValue(productId, out var price)) { p.localizedPriceString = price.Key; p.localizedPrice = price.Value; }
                // The receipt is built from the product id and carries only Store and
                // TransactionID fields. Unity's receipts also hold the store's own Payload.
                if (bought.Contains(productId) && p.receipt == null) p.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + productId + "\"}";
                return p;
            }

            public void InitiatePurchase(string productId)
            {
                Engine.Schedule(() =>
                {
                    if (!Alive(listener)) return;
                    Product p = GetProduct(productId);
                    if (p == null) listener.OnPurchaseFailed(null, "ProductUnavailable");
                    else if (bought.Contains(productId)) listener.OnPurchaseSucceeded(p);
                    else listener.OnPurchaseFailed(p, "PaymentDeclined");
                });
            }

            public void RestoreTransactions(Action<bool> onRestored)
            {
                Engine.Schedule(() =>
                {
                    if (Alive(listener))
                        foreach (string id in ids) if (bought.Contains(id)) listener.OnPurchaseSucceeded(GetProduct(id));
                    // Restore always reports success, even when nothing was bought or the listener
                    // is gone.
                    onRestored?.Invoke(true);
                });
            }
        }
    }
}
