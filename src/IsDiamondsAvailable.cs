/*
 * Drives a button that spends diamonds to continue or to skip a level, with a price that rises by
 * 5 after each successful use until it reaches MaxDiamondsValue. On enable it finds its Image,
 * Button and Text, shows the current price, and enables, hides or greys the button depending on
 * the balance. A click with too few diamonds opens the store. Otherwise it passes the price to
 * GUIManager, raises the multiplier and fires OnSuccess.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class IsDiamondsAvailable : MonoBehaviour
{
    public Text DiamondsValueText;
    public int MaxDiamondsValue = 15;
    public int DiamondsValue = 5;
    public bool DisableInteraction = true;
    public bool IsSkipLevel = false;
    public bool Hide;
    public Image[] DisableImages;
    public UnityEvent OnSuccess;

    private int _DiamondsMultiplier;
    /// <summary>
    /// The multiplier is clamped to 0 through Max/5 − 1; with Max 15 that is 0 to 2.
    /// </summary>
    private int m_DiamondsMultiplier { get { return Mathf.Clamp(_DiamondsMultiplier, 0, (MaxDiamondsValue/5) - 1); } set { _DiamondsMultiplier = value; } }
    /// <summary>
    /// Price is DiamondsValue plus 5 for each use, clamped to 0 through Max; with the defaults the
    /// uses cost 5, 10, 15, then stay at 15.
    /// </summary>
    private int m_CurrentDiamondsValue { get { return Mathf.Clamp(DiamondsValue + 5 * m_DiamondsMultiplier, 0, MaxDiamondsValue); } }
    private Image m_Image;
    private Button m_Button;

    void Awake()
    {
        // Reset only once per component life, so the raised price carries over when the button is
        // disabled and enabled again.
        m_DiamondsMultiplier = 0;
    }

    void OnEnable()
    {
        if (m_Image == null)
        {
            m_Image = GetComponent<Image>();
        }

        if (m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }

        if (DiamondsValueText == null)
        {
            DiamondsValueText = GetComponentInChildren<Text>();
        }

        // This undoes the lock set by an earlier click; enableButton below then applies the
        // balance check again.
        m_Button.interactable = true;
        m_Button.AddListener(onDiamondsContinueClicked);

        DiamondsValueText.text = string.Format("{0}", m_CurrentDiamondsValue);

        enableButton(Singleton<DataManager>.Instance.Diamonds >= m_CurrentDiamondsValue);
    }

    void OnDisable()
    {
        if (m_Button != null)
        {
            m_Button.RemoveListener(onDiamondsContinueClicked);
        }
    }

    void onDiamondsContinueClicked()
    {
        // Stops every tween with the ContinueCounter id without completing it, before any outcome
        // is chosen.
        DOTween.Kill("ContinueCounter", false);

        if (Singleton<DataManager>.Instance.Diamonds < m_CurrentDiamondsValue)
        {
            Singleton<GUIManager>.Instance.Screens.Store.SetActive(true);
            return;
        }

        // Locked so a second tap cannot pay twice; OnEnable unlocks it again.
        m_Button.interactable = false;

        if (IsSkipLevel)
        {
            Singleton<GUIManager>.Instance.SkipLevelGameUIWithDiamonds(m_CurrentDiamondsValue);
        }
        else
        {
            Singleton<GUIManager>.Instance.ContinueGameUIWithDiamonds(m_CurrentDiamondsValue);
        }

        m_DiamondsMultiplier++;

        OnSuccess.InvokeSafe();
    }

    void enableButton(bool i_Show)
    {
        // Hide and DisableInteraction are independent, so with both set an unaffordable button is
        // hidden and also greyed.
        if (Hide)
        {
            if (m_Image != null)
            {
                m_Image.enabled = i_Show;
            }

            if (m_Button != null)
            {
                m_Button.enabled = i_Show;
            }
        }
        if (DisableInteraction)
        {
            if (m_Button != null)
            {
                m_Button.interactable = i_Show;

                foreach (var image in DisableImages)
                {
                    if(image != null)
                    { 
                        // Listed images turn white when affordable and take the button's disabled
                        // colour when not.
                        image.color = i_Show ? Color.white : m_Button.colors.disabledColor;
                    }
                }
            }
        }
    }
}
