// Plain stand-in for the Unity IAP billing service, written for this project from its callers.
// It never takes a payment: every purchase is answered with OnPurchaseFailed and no product has a receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        internal ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// The product is always purchasable and never has a receipt, while the real store reports
        /// both from its own product data.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return false; } }
        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        readonly List<Product> products;
        internal ProductCollection(List<Product> products) { this.products = products; }
        public Product[] all { get { return products.ToArray(); } }
        public Product WithID(string id) { return products.Find(p => string.Equals(p.definition.id, id, StringComparison.Ordinal)); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();
        ConfigurationBuilder() { }

        /// <summary>
        /// The modules passed in are ignored here, while the real builder sets up the stores they
        /// name.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            if (storeIDs != null)
                foreach (KeyValuePair<string, string> pair in storeIDs)
                    if (pair.Key == GooglePlay.Name) storeId = pair.Value;
            products.Add(new Product(new ProductDefinition(id, storeId, type)));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration { return googlePlay is T t ? t : default(T); }

        class GooglePlayConfiguration : IGooglePlayConfiguration { public void SetPublicKey(string key) { } }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("[billing] store ready with " + builder.products.Count + " products");
            // OnInitialized is called synchronously inside Initialize, while the real service
            // answers later and can call OnInitializeFailed instead.
            listener.OnInitialized(new StoreController(listener, new ProductCollection(builder.products)), new ExtensionProvider());
        }
    }

    class StoreController : IStoreController
    {
        readonly IStoreListener listener;
        public ProductCollection products { get; private set; }
        public StoreController(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

        public void InitiatePurchase(Product product)
        {
            // ProcessPurchase is never reached, while the real store shows its payment screen and
            // calls ProcessPurchase after a successful payment.
            Debug.Log("[billing] purchase of " + product.definition.id + ": payment declined (this stand-in never takes a payment)");
            PurchaseRunner.Get().StartCoroutine(PurchaseRunner.Decline(listener, product));
        }
    }

    class ExtensionProvider : IExtensionProvider, IAppleExtensions
    {
        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }
        public void RestoreTransactions(Action<bool> callback)
        {
            // Success is reported with nothing replayed, while the real Apple restore asks the App
            // Store and passes each restored purchase to ProcessPurchase.
            Debug.Log("[billing] restore: nothing to restore");
            callback?.Invoke(true);
        }
    }

    // Hidden helper that answers a purchase on the next frame.
    sealed class PurchaseRunner : MonoBehaviour
    {
        static PurchaseRunner runner;
        static PurchaseRunner() { UnityEngine.PlayerLoop.onReset += () => runner = null; }

        public static PurchaseRunner Get()
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[billing]");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                runner = go.AddComponent<PurchaseRunner>();
            }
            return runner;
        }

        public static IEnumerator Decline(IStoreListener listener, Product product)
        {
            yield return null;
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
