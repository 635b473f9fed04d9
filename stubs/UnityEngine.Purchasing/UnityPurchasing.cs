// Stand-in for Unity IAP (UnityEngine.Purchasing): a plain store whose billing answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition {
        public string id;
        public ProductType type;

        public ProductDefinition(string _id, ProductType _type) {
            id = _id;
            type = _type;
        }
    }

    public class Product {
        public ProductDefinition definition;
        public bool availableToPurchase;

        public Product(ProductDefinition _definition) {
            definition = _definition;
            availableToPurchase = true;
        }
    }

    public class ProductCollection {
        public Product[] all;

        public ProductCollection(Product[] _all) {
            all = _all;
        }

        public Product WithID(string id) {
            foreach (Product p in all) {
                if (p.definition.id == id) {
                    return p;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product _purchasedProduct) {
            purchasedProduct = _purchasedProduct;
        }
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IGooglePlayStoreExtensions : IStoreExtension {
        /// <summary>Replays ProcessPurchase for each product the player owns, then calls back.</summary>
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule {
        static StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() {
            return instance;
        }
    }

    public class ConfigurationBuilder {
        internal List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// Both modules are ignored here and the builder only collects products, unlike Unity IAP,
        /// which uses the module to pick the store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type) {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    /// <summary>
    /// Billing answers unpaid: a purchase fails (PaymentDeclined) and a restore finds nothing,
    /// unless a test's own call to TestSetPaid(true) makes the player own every product. Answers
    /// come at once, on the caller's thread.
    /// </summary>
    public static class UnityPurchasing {
        static bool paid = false;

        /// <summary>For tests only: whether the player has paid.</summary>
        public static void TestSetPaid(bool isPaid) {
            paid = isPaid;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            List<Product> all = new List<Product>();
            foreach (ProductDefinition d in builder.products) {
                all.Add(new Product(d));
            }
            StandInStore store = new StandInStore(listener, new ProductCollection(all.ToArray()));
            // Initialization never fails in this stub, whereas Unity IAP can call
            // OnInitializeFailed.
            listener.OnInitialized(store, store);
        }

        class StandInStore : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions {
            IStoreListener listener;
            ProductCollection productCollection;

            public StandInStore(IStoreListener _listener, ProductCollection _products) {
                listener = _listener;
                productCollection = _products;
            }

            public ProductCollection products { get { return productCollection; } }

            public void InitiatePurchase(Product product) {
                if (paid) {
                    // The Complete or Pending result is ignored here, so a Pending purchase is
                    // never delivered again, unlike Unity IAP.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                } else {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension {
                return (T)(object)this;
            }

            public void RestoreTransactions(Action<bool> callback) {
                if (paid) {
                    foreach (Product p in productCollection.all) {
                        if (p.definition.type != ProductType.Consumable) {
                            listener.ProcessPurchase(new PurchaseEventArgs(p));
                        }
                    }
                }
                callback(true);
            }
        }
    }
}
