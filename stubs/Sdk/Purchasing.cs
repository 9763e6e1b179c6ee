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

        public string productId;
        public IAPButtonType buttonType = IAPButtonType.Purchase;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        static IAPButton()
        {
            Engine.OnReset += () => s_AnswersPaid = false;
        }

        /// <summary>
        /// For a test's own call only: the store answers paid from now on.
        /// </summary>
        public static void AnswerPaid(bool i_Paid) { s_AnswersPaid = i_Paid; }

        private void OnEnable()
        {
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

        private void purchaseProduct()
        {
            if (buttonType == IAPButtonType.Restore)
            {
                Engine.Print("[Store] restore: no purchases on this account");
                return;
            }
            Product product = new Product
            {
                definition = new ProductDefinition { id = productId, storeSpecificId = productId },
                metadata = new ProductMetadata { localizedPrice = 0.99m, localizedPriceString = "$0.99" }
            };
            if (!s_AnswersPaid)
            {
                Engine.Print("[Store] " + productId + ": not paid");
                onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.hasReceipt = true;
            product.transactionID = "T" + (++s_Transactions);
            Engine.Print("[Store] " + productId + ": paid");
            onPurchaseComplete.Invoke(product);
        }
    }
}
