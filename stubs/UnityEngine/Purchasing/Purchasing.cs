// Stand-in for Unity's in-app purchasing (a billing service, not rebuilt): the members the game's
// Purchaser calls, in the shape of Unity's API. No store is reached. It answers unpaid: a purchase
// fails and a restore finds nothing, unless the host makes it pay (StandInStore).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>The host's side of the store: the prices it lists, whether a purchase completes
    /// (pays) and what the account owns (a restore delivers it). Unpaid and empty at each start.</summary>
    public static class StandInStore
    {
        public static Dictionary<string, ProductMetadata> prices = new Dictionary<string, ProductMetadata>();
        public static bool pays;
        public static HashSet<string> owned = new HashSet<string>();

        public static void Price(string id, string text, decimal value)
        {
            prices[id] = new ProductMetadata { localizedPriceString = text, localizedPrice = value };
        }

        internal static void Reset() { prices.Clear(); pays = false; owned.Clear(); }
    }

    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public class ProductMetadata
    {
        public string localizedPriceString = "";
        public decimal localizedPrice;
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get { return StandInStore.prices.ContainsKey(definition.id); } }
        public bool hasReceipt { get { return StandInStore.owned.Contains(definition.id); } }
    }

    public class ProductCollection
    {
        internal Product[] all;
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal List<string> ids = new List<string>();
        /// <summary>
        /// Both modules are ignored; no store is chosen from them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers at once: initialised when the host lists any of the products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener, products = new ProductCollection() };
            store.products.all = builder.ids.Select(id => new Product
            {
                definition = new ProductDefinition { id = id },
                metadata = StandInStore.prices.TryGetValue(id, out ProductMetadata m) ? m : new ProductMetadata()
            }).ToArray();
            // The listener hears back before Initialize returns, unlike Unity, where the answer
            // comes later.
            if (store.products.all.Any(p => p.availableToPurchase))
                listener.OnInitialized(store, store);
            else
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }

        public void InitiatePurchase(Product product)
        {
            if (!product.availableToPurchase)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            else if (!StandInStore.pays)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            else
            {
                StandInStore.owned.Add(product.definition.id);
                // ProcessPurchase's result is ignored, so Pending counts as Complete; Unity would
                // deliver a pending purchase again.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Each owned product is replayed at once, and the callback always reports true.
            foreach (Product p in products.all.Where(p => p.hasReceipt))
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
            callback(true);
        }
    }
}
