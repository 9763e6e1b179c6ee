// Stand-in for Unity IAP (a billing service): products and the codeless IAP button. Its store answers
// unpaid and fires onPurchaseFailed; only a test's own call to AnswerPaid makes it answer paid.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// The products the game sells, as the IAP catalog lists them.
    /// </summary>
    public static class ProductCatalog
    {
        internal static readonly System.Collections.Generic.Dictionary<string, ProductType> s_Types = new System.Collections.Generic.Dictionary<string, ProductType>();

        /// <summary>
        /// Unity IAP reads its catalog from the project's catalog asset. Here a product has a type
        /// only after this call adds it, and an id that was never added is never kept for restore.
        /// </summary>
        public static void Add(string i_Id, ProductType i_Type) { s_Types[i_Id] = i_Type; }
    }

    public enum IAPButtonType
    {
        Purchase,
        Restore
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
        public bool hasReceipt;
        public string transactionID;
    }

    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        private static bool s_AnswersPaid;
        private static int s_Transactions;
        private static readonly System.Collections.Generic.List<string> s_Owned = new System.Collections.Generic.List<string>();
        private static readonly System.Collections.Generic.List<IAPButton> s_Buttons = new System.Collections.Generic.List<IAPButton>();

        public string productId;
        public IAPButtonType buttonType = IAPButtonType.Purchase;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        static IAPButton()
        {
            Engine.OnReset += () =>
            {
                s_AnswersPaid = false;
                s_Owned.Clear();
                s_Buttons.Clear();
            };
        }

        /// <summary>
        /// For a test's own call only: the store answers paid from now on.
        /// </summary>
        public static void AnswerPaid(bool i_Paid) { s_AnswersPaid = i_Paid; }

        private void OnEnable()
        {
            if (!s_Buttons.Contains(this))
            {
                s_Buttons.Add(this);
            }
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(purchaseProduct);
            }
        }

        private void OnDisable()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.RemoveListener(purchaseProduct);
            }
        }

        private void OnDestroy() { s_Buttons.Remove(this); }

        /// <summary>
        /// Every product gets the same price here, 0.99 shown as "$0.99". Unity IAP fills this
        /// metadata from the store's own prices.
        /// </summary>
        private static Product product(string i_Id)
        {
            return new Product
            {
                definition = new ProductDefinition { id = i_Id, storeSpecificId = i_Id },
                metadata = new ProductMetadata { localizedPrice = 0.99m, localizedPriceString = "$0.99" }
            };
        }

        /// <summary>
        /// The store hands back the account's non-consumables, each to a button that sells it.
        /// </summary>
        private static void restore()
        {
            Engine.Print(string.Format("[Store] restore: {0} purchases on this account", s_Owned.Count));
            foreach (string id in s_Owned)
            {
                IAPButton seller = s_Buttons.Find(b => b.productId == id);
                if (seller != null)
                {
                    Product restored = product(id);
                    restored.hasReceipt = true;
                    restored.transactionID = "R-" + id;
                    seller.onPurchaseComplete.Invoke(restored);
                }
            }
        }

        /// <summary>
        /// The stub answers within the click, before this method returns. Unity IAP answers later,
        /// when the platform's store replies.
        /// </summary>
        private void purchaseProduct()
        {
            if (buttonType == IAPButtonType.Restore)
            {
                restore();
                return;
            }
            Product product = IAPButton.product(productId);
            if (!s_AnswersPaid)
            {
                Engine.Print("[Store] " + productId + ": not paid");
                onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.hasReceipt = true;
            product.transactionID = "T" + (++s_Transactions);
            ProductType type;
            if (ProductCatalog.s_Types.TryGetValue(productId, out type) && type != ProductType.Consumable && !s_Owned.Contains(productId))
            {
                s_Owned.Add(productId);
            }
            Engine.Print("[Store] " + productId + ": paid");
            onPurchaseComplete.Invoke(product);
        }
    }
}
