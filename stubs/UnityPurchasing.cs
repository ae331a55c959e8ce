// Stand-in for Unity IAP (a billing service is not rebuilt): initialising answers the listener on
// a later frame; a purchase answers unpaid (OnPurchaseFailed) unless a test's own call sets
// TestPurchasesPaid; the receipt validator refuses every receipt, and the tangles hold no key.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PaymentDeclined, UserCancelled, ProductUnavailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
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

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();
        /// <summary>
        /// The module argument is ignored in this stub and each builder starts with an empty
        /// product list, whereas Unity's builder takes its store setup from the module.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Only a test's own call sets it: then a purchase is paid and reaches the receipt check.</summary>
        public static bool TestPurchasesPaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            Engine.Later(() => listener.OnInitialized(new Store(listener, builder.products), new Store(listener, builder.products)));

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
            /// <summary>
            /// Every extension comes back as null (default) in this stub, whereas Unity hands back
            /// an extension object for the requested type.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => default;

            public void InitiatePurchase(Product product)
            {
                Engine.Print("[billing] purchase of " + product.definition.id + (TestPurchasesPaid ? ": paid" : ": unpaid"));
                if (!TestPurchasesPaid)
                {
                    Engine.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                    return;
                }
                product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + Guid.NewGuid() + "\",\"Payload\":\"\"}";
                Engine.Later(() => listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }));
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    /// <summary>There is no store key here, so no receipt can be verified: every one is refused.</summary>
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }
        public IPurchaseReceipt[] Validate(string unityIAPReceipt) => throw new IAPSecurityException("receipt not verified: no store key");
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }
}
