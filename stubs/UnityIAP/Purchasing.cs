// Stand-in for Unity IAP 1.x codeless (UnityEngine.Purchasing): plain, only what the game calls; an app store that declines every purchase unless a test pays.
using System;
using System.Collections.Generic;
using System.Text.Json;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum AppStore
    {
        NotSpecified,
        SamsungApps,
        CloudMoolah
    }

    public enum RestoreTransactionIDState
    {
        RestoreSucceed,
        RestoreFailed,
        NotKnown
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }

        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; } = new ProductDefinition();

        public ProductMetadata metadata { get; } = new ProductMetadata();

        public string receipt { get; internal set; }

        public bool availableToPurchase { get; internal set; }
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface ISamsungAppsExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IMicrosoftExtensions : IStoreExtension
    {
        void RestoreTransactions();
    }

    public interface IMoolahExtension : IStoreExtension
    {
        void RestoreTransactionID(Action<RestoreTransactionIDState> result);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }

        public AppStore appStore
        {
            get { return AppStore.NotSpecified; }
        }
    }

    public class IAPListener : MonoBehaviour
    {
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public bool consumePurchase;

        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        protected virtual void OnEnable()
        {
            IAPButton.IAPButtonStoreManager.AddListener(this);
        }

        protected virtual void OnDisable()
        {
            IAPButton.IAPButtonStoreManager.RemoveListener(this);
        }
    }

    public class IAPButton
    {
        public class IAPButtonStoreManager
        {
            // Stand-in only; only tests set this: the next InitiatePurchase is paid and delivered (then it turns false again).
            public static bool PayNextPurchase;

            private static IAPButtonStoreManager _instance;
            private static readonly List<IAPListener> _listeners = new List<IAPListener>();
            private readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();

            private IAPButtonStoreManager()
            {
            }

            public static IAPButtonStoreManager Instance
            {
                get { return _instance ?? (_instance = new IAPButtonStoreManager()); }
            }

            public IExtensionProvider ExtensionProvider { get; } = new Extension.StoreExtensions();

            // Receipts this store issued: receipt text -> what the validator reports.
            internal static Dictionary<string, IPurchaseReceipt> IssuedReceipts { get; } = new Dictionary<string, IPurchaseReceipt>();

            internal static void AddListener(IAPListener listener)
            {
                if (!_listeners.Contains(listener))
                {
                    _listeners.Add(listener);
                }
            }

            internal static void RemoveListener(IAPListener listener)
            {
                _listeners.Remove(listener);
            }

            public Product GetProduct(string productID)
            {
                if (_products.Count == 0)
                {
                    LoadCatalog();
                }
                Product product;
                return productID != null && _products.TryGetValue(productID, out product) ? product : null;
            }

            public void InitiatePurchase(string productID)
            {
                Product product = GetProduct(productID);
                bool pay = PayNextPurchase && product != null;
                PayNextPurchase = false;
                if (pay)
                {
                    product.receipt = Issue(product.definition.id);
                }
                DOVirtual.DelayedCall(0f, () =>
                {
                    foreach (IAPListener listener in _listeners.ToArray())
                    {
                        if (listener == null)
                        {
                            continue;
                        }
                        if (pay)
                        {
                            listener.onPurchaseComplete.Invoke(product);
                        }
                        else
                        {
                            listener.onPurchaseFailed.Invoke(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
                        }
                    }
                });
            }

            private static string Issue(string productID)
            {
                string transactionID = Guid.NewGuid().ToString("N");
                string receipt = JsonSerializer.Serialize(new Dictionary<string, string>
                {
                    { "Store", "StandIn" }, { "TransactionID", transactionID }, { "Payload", productID }
                });
                IssuedReceipts[receipt] = new StandInReceipt(productID, transactionID, DateTime.UtcNow);
                return receipt;
            }

            private void LoadCatalog()
            {
                var asset = Resources.Load<TextAsset>("IAPProductCatalog");
                if (asset == null)
                {
                    return;
                }
                using (JsonDocument doc = JsonDocument.Parse(asset.text))
                {
                    foreach (JsonElement item in doc.RootElement.GetProperty("products").EnumerateArray())
                    {
                        var product = new Product { availableToPurchase = true };
                        product.definition.id = item.GetProperty("id").GetString();
                        product.definition.storeSpecificId = product.definition.id;
                        product.metadata.localizedPriceString = item.GetProperty("price").GetString();
                        _products[product.definition.id] = product;
                    }
                }
            }
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    // Restore reports success with nothing to restore.
    internal class StoreExtensions : IExtensionProvider, IAppleExtensions, ISamsungAppsExtensions, IMicrosoftExtensions, IMoolahExtension
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            callback?.Invoke(true);
        }

        public void RestoreTransactions()
        {
        }

        public void RestoreTransactionID(Action<RestoreTransactionIDState> result)
        {
            result?.Invoke(RestoreTransactionIDState.RestoreSucceed);
        }
    }
}
