/*
 * Runs one shop tile for a ball, lane or pin skin. On enable it reads the balance, subscribes to
 * its category's GUIManager deselect event and to diamond changes, decides whether the item is
 * unlocked, and draws the lock and price. Start highlights the tile if it holds the saved choice
 * for its category. Select applies an owned item, refuses an unaffordable one and opens the
 * diamonds screen, or buys the item. SelectThis clears every tile in the category through the
 * deselect event, highlights this one, saves the choice and applies it to the game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ItemBehaviour : MonoBehaviour
{
    public Item Item;
    public Image Selector;
    public Image Icon;
    public Color GrayedOutColor;

    public GameObject Lock;
    public GameObject PriceTag;
    public GameObject PriceText;
    public Text CostText;
    public Image Diamond;

    /// <summary>
    /// True when the balance covers Item.Cost; UpdateBalance sets it on enable and on each diamond
    /// change.
    /// </summary>
    private bool m_CanBuy;
    private bool m_IsUnlocked;

    void OnEnable()
    {
        CheckBalance();

        if (Singleton<GUIManager>.Instance != null)
        {
            if (Item.DataType == eDataTypeString.CurrBallSelected)
            {
                Singleton<GUIManager>.Instance.BallsItemDeselect += Deselect;
            }

            if (Item.DataType == eDataTypeString.CurrLanesSelected)
            {
                Singleton<GUIManager>.Instance.LanesItemDeselect += Deselect;
            }

            if (Item.DataType == eDataTypeString.CurrPinsSelected)
            {
                Singleton<GUIManager>.Instance.PinsItemDeselect += Deselect;
            }
        }

        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnDiamondsValueChanged += UpdateBalance;
        }

        // An item is locked only when it costs something, has no saved purchase key (DataType
        // joined with ObjectName), and unlock-all is not owned; free items are always unlocked.
        if (Item.Cost > 0 && !Singleton<DataManager>.Instance.LoadUnique(Item.DataType + "" + Item.ObjectName) && !Singleton<DataManager>.Instance.IsAllUnlocked)
        {
            m_IsUnlocked = false;
        }
        else
        {
            m_IsUnlocked = true;
        }

        SetInfo();
    }

    void OnDisable()
    {
        if (Singleton<GUIManager>.Instance != null)
        {
            if (Item.DataType == eDataTypeString.CurrBallSelected)
            {
                Singleton<GUIManager>.Instance.BallsItemDeselect -= Deselect;
            }

            if (Item.DataType == eDataTypeString.CurrLanesSelected)
            {
                Singleton<GUIManager>.Instance.LanesItemDeselect -= Deselect;
            }

            if (Item.DataType == eDataTypeString.CurrPinsSelected)
            {
                Singleton<GUIManager>.Instance.PinsItemDeselect -= Deselect;
            }
        }

        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnDiamondsValueChanged -= UpdateBalance;
        }
    }

    void Start()
    {
        // A wrong data type is only logged; the tile still runs and then matches no category
        // branch.
        if (Item.DataType != eDataTypeString.CurrBallSelected && Item.DataType != eDataTypeString.CurrLanesSelected && Item.DataType != eDataTypeString.CurrPinsSelected)
        {
            Debug.LogError("Please choose the appropriate Data Type");
        }

        // With nothing saved, the tile at sibling index 1 becomes the default choice, so index 0
        // is taken to hold a non-item child.
        if (Singleton<DataManager>.Instance.GetString(Item.DataType, string.Empty) == Item.ObjectName || (Singleton<DataManager>.Instance.GetString(Item.DataType, string.Empty) == string.Empty && transform.GetSiblingIndex() == 1))
        {
            Select();
        }
        else
        {
            Selector.enabled = false;
        }
    }

    public void SetInfo()
    {
        if (Icon != null)
        {
            Icon.sprite = Item.Sprite;
        }

        if (m_IsUnlocked)
        {
            if (Lock != null)
            {
                Lock.SetActive(false);
            }

            if (PriceText != null)
            {
                PriceText.SetActive(false);
            }

            if (PriceTag != null)
            {
                PriceTag.SetActive(false);
            }
        }
        else
        {
            if (Lock != null)
            {
                Lock.SetActive(true);
            }

            if (PriceText != null)
            {
                PriceText.SetActive(true);
            }

            if (PriceTag != null)
            {
                PriceTag.SetActive(true);
            }

            if (CostText != null)
            {
                CostText.text = Item.Cost.ToString();
            }
        }
    }

    public void Select()
    {
        if (m_IsUnlocked)
        {
            SelectThis();
        }
        else if (!m_CanBuy)
        {
            Debug.Log("Get to work brother!!!!");
            // DOKill(true) finishes any earlier flash first, then the price turns red over 0.125s
            // and yoyos back, two loops in total.
            CostText.DOKill(true);
            CostText.DOColor(Color.red, 0.125f).SetLoops(2, LoopType.Yoyo);
            Singleton<GUIManager>.Instance.Screens.BuyDiamondsScreen.SetActive(true);
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("Item", string.Format("User bought {0} for {1} diamonds", Item.ObjectName, Item.Cost), "None", 0);
            // The purchase deducts diamonds, marks the item unlocked and saves the same key
            // OnEnable looks for, so the item stays owned after a restart; it then selects the
            // item and redraws without the lock.
            Singleton<DataManager>.Instance.AddDiamonds(-Item.Cost, false, true);
            m_IsUnlocked = true;
            Singleton<DataManager>.Instance.SaveUnique(Item.DataType + "" + Item.ObjectName);
            SelectThis();
            SetInfo();
        }
    }

    private void SelectThis()
    {
        if (Item.DataType == eDataTypeString.CurrBallSelected)
        {
            // The deselect event clears every subscribed tile in this category, this one included,
            // before this tile's selector is turned on again below.
            Singleton<GUIManager>.Instance.BallsItemDeselect();
        }

        if (Item.DataType == eDataTypeString.CurrLanesSelected)
        {
            Singleton<GUIManager>.Instance.LanesItemDeselect();
        }

        if (Item.DataType == eDataTypeString.CurrPinsSelected)
        {
            Singleton<GUIManager>.Instance.PinsItemDeselect();
        }

        Selector.enabled = true;
        Singleton<DataManager>.Instance.SaveString(Item.DataType, Item.ObjectName);

        switch (Item.DataType)
        {
            case eDataTypeString.CurrBallSelected:
                Singleton<GameManager>.Instance.CurrentGame.BowlingBall.ChooseBall(Item.ObjectName);
                break;
            case eDataTypeString.CurrLanesSelected:
                // Lanes also save their trajectory colour as an RGBA hex string beside the lane
                // name.
                Singleton<DataManager>.Instance.SaveString(eDataTypeString.CurrDotsColor, ColorUtility.ToHtmlStringRGBA(Item.TrajectoryColor));
                Singleton<LanesManager>.Instance.ChooseLane(Item.ObjectName, Item.TrajectoryColor);
                break;
            case eDataTypeString.CurrPinsSelected:
                // Pins are applied to both the current and the next game so the skin carries into
                // the next round.
                Singleton<GameManager>.Instance.CurrentGame.PinPool.ChoosePin(Item.ObjectName);
                Singleton<GameManager>.Instance.NextGame.PinPool.ChoosePin(Item.ObjectName);
                break;
        }
    }

    void Deselect()
    {
        Selector.enabled = false;
    }

    void CheckBalance()
    {
        // The balance is read from stored data rather than from the diamond event, because the
        // event fires only on later changes.
        UpdateBalance(Singleton<DataManager>.Instance.GetInt(eDataTypeInt.Diamonds, 0));
    }

    void UpdateBalance(int diamonds)
    {
        // Only m_CanBuy depends on the comparison; with a cost of 50, a balance of 49 gives false
        // and a balance of 50 gives true.
        if (diamonds >= Item.Cost)
        {
            Diamond.color = CostText.color = Color.white;
            m_CanBuy = true;
        }
        else
        {
            Diamond.color = CostText.color = Color.white;
            m_CanBuy = false;
        }
    }
}
