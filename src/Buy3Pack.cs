/*
 * Picks distinct random shop items the player does not own, shows them in a row of images, and
 * unlocks them when a three-item pack purchase completes. On enable it registers its callback with
 * the purchase manager. The callback draws a fresh set, saves each pick as owned, updates the
 * store's pack button and opens the result window.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyEditor;

public class Buy3Pack : MonoBehaviour
{
    public Image[] ItemsImage;
    public StoreScreen StoreScreen;
    public GameObject Buy3PackWindow;

    [ReadOnly]
    public int[] m_ChosenItems;

    private void Awake()
    {
        m_ChosenItems = new int[ItemsImage.Length];
    }

    private void OnEnable()
    {
        // This is a plain assignment, so it replaces any callback that was registered before.
        IAPManager.Instance.OnPurchase3ItemsPackComplete = BuyCallback;
    }

    public void BuyCallback()
    {
        // The items unlocked are the ones drawn here, not the ones shown before the purchase.
        Refresh();

        for (int i = 0; i < m_ChosenItems.Length; i++)
        {
            // The ownership key is the data type name followed by the object name.
            DataManager.Instance.SaveUnique(StoreScreen.ShopItems[m_ChosenItems[i]].DataType.ToString() +
                                                     StoreScreen.ShopItems[m_ChosenItems[i]].ObjectName);
        }

        StoreScreen.CheckPurchase3PackButton();
        Buy3PackWindow.SetActive(true);
    }

    public void Refresh()
    {
        for (int i = 0; i < m_ChosenItems.Length; i++)
        {
            // This is a linear probe from a random start that wraps at the end and skips owned
            // items and earlier picks. Example: with 5 items, a start of 3 and items 3 and 4
            // owned, it tries 3, then 4, wraps and picks 0. If every item is excluded, the walk
            // comes back to the start and keeps that item.
            var l_RandomStart = Random.Range(0, StoreScreen.ShopItems.Length);
            var l_ItemIndex = l_RandomStart;
            while (DataManager.Instance.LoadUnique(
                StoreScreen.ShopItems[l_ItemIndex].DataType.ToString() +
                StoreScreen.ShopItems[l_ItemIndex].ObjectName) ||
                   CheckPreviousChosenItems(i, l_ItemIndex))
            {
                l_ItemIndex += 1;
                if (l_ItemIndex == StoreScreen.ShopItems.Length)
                {
                    l_ItemIndex = 0;
                }

                if (l_ItemIndex == l_RandomStart)
                {
                    break;
                }
            }

            m_ChosenItems[i] = l_ItemIndex;
        }
        DrawItems();
    }

    private bool CheckPreviousChosenItems(int i_Slot, int i_ItemIndex)
    {
        // Only earlier slots are compared, because later slots are overwritten in this same pass.
        for (int i = 0; i < i_Slot; i++)
        {
            if (i_ItemIndex == m_ChosenItems[i])
            {
                return true;
            }
        }
        return false;
    }

    private void DrawItems()
    {
        for (int i = 0; i < ItemsImage.Length; i++)
        {
            ItemsImage[i].sprite = StoreScreen.ShopItems[m_ChosenItems[i]].Sprite;
        }
    }
}
