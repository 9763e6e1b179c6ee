/*
 * Store panel that disables purchase buttons once their purchase no longer makes sense. It counts
 * owned items for the 3-pack and checks the stored unlimited-lives count.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreScreen : MonoBehaviour
{
    #region PublicFields

    public Item[] ShopItems;
    public Button Purchase3PackButton;
    public Button PurchaseUnlimitedLivesButton;

    /// <summary>
    /// Rebuilt from zero on each check; it counts items whose saved key is their data type followed
    /// by their object name.
    /// </summary>
    private int m_OwnedItemsCount;

    #endregion

    #region PublicMethods

    private void OnEnable()
    {
        CheckPurchase3PackButton();
        CheckPurchaseUnlimitedLivesButton();
        // Assignment replaces any earlier handler, so only this screen's check runs when an
        // unlimited-lives purchase completes.
        Singleton<IAPManager>.Instance.OnPurchaseUnlimitedLivesComplete = CheckPurchaseUnlimitedLivesButton;
    }

    public void CheckPurchase3PackButton()
    {
        m_OwnedItemsCount = 0;

        for (int i = 0; i < ShopItems.Length; i++)
        {
            if (Singleton<DataManager>.Instance.LoadUnique(ShopItems[i].DataType.ToString() + ShopItems[i].ObjectName))
            {
                m_OwnedItemsCount++;
            }
        }

        // Disables the button when fewer than three items are unowned. With 10 items, 8 owned
        // gives 8 > 7 and disables it, while 7 owned keeps it. An empty array also disables it.
        // The button is never re-enabled here.
        if (m_OwnedItemsCount > ShopItems.Length - 3)
        {
            Purchase3PackButton.interactable = false;
        }
    }

    public void CheckPurchaseUnlimitedLivesButton()
    {
        if (Singleton<DataManager>.Instance.GetInt(eDataTypeInt.UnlimitedLives, 0) > 0)
        {
            PurchaseUnlimitedLivesButton.interactable = false;
        }
    }

    #endregion
}
