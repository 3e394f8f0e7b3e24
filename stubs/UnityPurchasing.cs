// Stand-in for Unity IAP: a store where every product is unpaid unless a test's own call adds it to UnityPurchasing.Bought.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public interface IExtensionProvider
    {
    }

    public class Product
    {
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly Dictionary<string, Product> m_Products = new Dictionary<string, Product>();

        public Product WithID(string id)
        {
            return m_Products.GetValueOrDefault(id);
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> m_Products = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is ignored here, so consumable and non-consumable products behave
            // alike.
            m_Products.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static readonly HashSet<string> Bought = new HashSet<string>();

        // The store answers on the next frame.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store();
            foreach (string id in builder.m_Products)
            {
                store.products.m_Products[id] = new Product { hasReceipt = Bought.Contains(id) };
            }
            // Always succeeds in this stub, so OnInitializeFailed is never called, while the real
            // store can fail, for example when purchasing is unavailable.
            Player.Post(() => listener.OnInitialized(store, store));
        }

        private class Store : IStoreController, IExtensionProvider
        {
            public ProductCollection products { get; } = new ProductCollection();
        }
    }
}
