/*
 * Stand-in for the Unity IAP store (UnityEngine.Purchasing): no billing service is reached. It
 * initialises with the products that the listener's builder lists, gives each a price text, and
 * answers every purchase as unpaid: the purchase fails and nothing is granted.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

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
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
    }

    public class ProductCollection
    {
        public Product[] all;
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class ConfigurationBuilder
    {
        internal List<string> ids = new List<string>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// OnInitialized is called at once, inside Initialize, with a null extension provider;
        /// Unity IAP reports initialisation later.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new Store(listener, builder.ids), null);

        class Store : IStoreController
        {
            IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, List<string> ids)
            {
                this.listener = listener;
                // Prices follow the order of AddProduct, $0.99, $1.99, $2.99 and so on, where the
                // real store gives its own localized prices.
                products = new ProductCollection
                {
                    all = ids.Select((id, i) => new Product { definition = new ProductDefinition { id = id }, metadata = new ProductMetadata { localizedPriceString = "$" + (i + 0.99m) } }).ToArray()
                };
            }
            public void InitiatePurchase(string productId) => listener.OnPurchaseFailed(products.WithID(productId), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
