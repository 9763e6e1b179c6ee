/*
 * Handles completed and failed store purchases and grants what each product id buys. Diamond packs
 * add to the balance. Unlock-all, no-ads and unlimited lives set persistent flags, and the items
 * pack only raises an event. m_IsRestore, set through SetIsRestore, decides whether a completion
 * is logged as a purchase, with price and business events, or as a restore. The item is granted in
 * either case. Failures are only logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : Singleton<IAPManager>
{
    #region Consts
    private const string k_150DiamondsId = "150_diamonds";
    private const string k_350DiamondsId = "350_diamonds";
    private const string k_500DiamondsId = "500_diamonds";
    private const string k_750DiamondsId = "750_diamonds";
    private const string k_UnlockAllId = "unlock_all";
    private const string k_NoAdsId = "no_ads_iap";
    private const string k_UnlimitedLives = "unlimited_lives";
    private const string k_3ItemsPack = "3_items_pack";
    #endregion

    public Action OnPurchaseUnlimitedLivesComplete;
    public Action OnPurchase3ItemsPackComplete;

    /// <summary>
    /// Starts true, so until SetIsRestore(false) is called, every completion is logged as a
    /// restore, with no price or business event.
    /// </summary>
    private bool m_IsRestore = true;

    public void OnPurchaseComplete(Product i_Product)
    {
        // A null product is ignored without logging.
        if (i_Product != null)
        {
            string logMessage = string.Format("OnPurchaseComplete - IsRestore: {0} Product Id: {1} availableToPruchase: {2} hasReceipt: {3} transactionID: {4} metadata: {5}",
                                                m_IsRestore, i_Product.definition.storeSpecificId, i_Product.availableToPurchase, i_Product.hasReceipt, i_Product.transactionID, i_Product.metadata.localizedPrice);

            Debug.LogError(logMessage);

            double price = 0;
            if (!m_IsRestore)
            {
                // If the localized price cannot be converted, the exception is swallowed and the
                // price logged to analytics stays 0.
                try
                {
                    price = Convert.ToDouble(i_Product.metadata.localizedPrice);
                }
                catch { }

                GoogleAnalyticsV4.instance.LogEvent("iAP", string.Format("Purchase Complete-{0}", i_Product.definition.storeSpecificId), logMessage, 0);
                GoogleAnalyticsV4.instance.LogItem(i_Product.transactionID, i_Product.definition.storeSpecificId, "0", "iAP", price, 1);

                GameAnalyticsSDK.GameAnalytics.NewBusinessEvent("USD", 1, i_Product.definition.storeSpecificId, i_Product.transactionID, "iAP");
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("iAP", string.Format("Restore Complete-{0}", i_Product.definition.storeSpecificId), logMessage, 0);
            }

            // Dispatch uses the store-independent definition id, while the logs above use the
            // store-specific id. An unknown id is logged and grants nothing.
            switch (i_Product.definition.id)
            {
                case k_150DiamondsId: onPurchased150Diamonds(i_Product); break;
                case k_350DiamondsId: onPurchased350Diamonds(i_Product); break;
                case k_500DiamondsId: onPurchased500Diamonds(i_Product); break;
                case k_750DiamondsId: onPurchased750Diamonds(i_Product); break;

                case k_UnlockAllId: onPurchasedUnlockAll(i_Product); break;
                case k_NoAdsId: onPurchasedNoAds(i_Product); break;
                case k_UnlimitedLives: onPurchaseUnlimitedLives(i_Product); break;
                case k_3ItemsPack: onPurchase3ItemsPack(i_Product); break;

                default: Debug.LogError(string.Format("Unrecognized productId \"{0}\"", i_Product.definition.id)); break;
            }
        }
    }

    public void OnPurchaseFailed(Product i_Product, PurchaseFailureReason i_Reason)
    {
        if (i_Product != null)
        {
            string logMessage = string.Format("OnPurchaseFailed - IsRestore: {0}, Reason: {1}, Product Id: {2} availableToPruchase: {3} hasReceipt: {4} transactionID: {5} metadata: {6}",
                                                m_IsRestore, i_Reason.ToString(), i_Product.definition.storeSpecificId, i_Product.availableToPurchase, i_Product.hasReceipt, i_Product.transactionID, i_Product.metadata.localizedPrice);

            Debug.LogError(logMessage);
            GoogleAnalyticsV4.instance.LogEvent("iAP", "Purchase Failed", logMessage, 0);
        }
    }

    /// <summary>
    /// The four diamond handlers add their fixed amount on every delivery, restores included, with
    /// no already-owned check.
    /// </summary>
    private void onPurchased150Diamonds(Product i_Product)
    {
        Debug.LogError("onPurchase150Diamonds");
        DataManager.Instance.AddDiamonds(150, false, true);
    }

    private void onPurchased350Diamonds(Product i_Product)
    {
        Debug.LogError("onPurchase350Diamonds");
        DataManager.Instance.AddDiamonds(350, false, true);
    }

    private void onPurchased500Diamonds(Product i_Product)
    {
        Debug.LogError("onPurchased500Diamonds");
        DataManager.Instance.AddDiamonds(500, false, true);
    }

    private void onPurchased750Diamonds(Product i_Product)
    {
        Debug.LogError("onPurchase750Diamonds");
        DataManager.Instance.AddDiamonds(750, false, true);
    }

    /// <summary>
    /// Idempotent: a repeated delivery such as a restore only logs, since the flag is already set.
    /// </summary>
    private void onPurchasedUnlockAll(Product i_Product)
    {
        if (!DataManager.Instance.IsAllUnlocked)
        {
            DataManager.Instance.IsAllUnlocked = true;
            Debug.LogError("Purchased UnlockAll");
        }
        else
        {
            Debug.LogError("Already Purchased UnlockAll");
        }
    }

    /// <summary>
    /// Besides setting the flag, it hides the banner at once instead of waiting for a later ad
    /// check.
    /// </summary>
    private void onPurchasedNoAds(Product i_Product)
    {
        if (!DataManager.Instance.IsNoAds)
        {
            DataManager.Instance.IsNoAds = true;
            AdsMediationManager.Instance.HideBanner();
            Debug.LogError("Purchased NoAds");
        }
        else
        {
            Debug.LogError("Already Purchased NoAds");
        }
    }

    /// <summary>
    /// The completion event fires only when the flag is first set, not on later restores.
    /// </summary>
    public void onPurchaseUnlimitedLives(Product i_Product)
    {
        if (!DataManager.Instance.UnlimitedLives)
        {
            DataManager.Instance.UnlimitedLives = true;

            OnPurchaseUnlimitedLivesComplete.InvokeSafe();
            Debug.LogError("Purchased Unlimited Lives");
        }
        else
        {
            Debug.LogError("Already Purchased Unlimited Lives");
        }
    }

    /// <summary>
    /// Keeps no state here, so the event is raised on every delivery, restores included.
    /// </summary>
    public void onPurchase3ItemsPack(Product i_Product)
    {
        OnPurchase3ItemsPackComplete.InvokeSafe();
        Debug.LogError("Purchased 3 Items Pack");
    }

    public void SetIsRestore(bool i_Value)
    {
        m_IsRestore = i_Value;
    }
}
