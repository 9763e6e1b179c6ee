/*
 * Handles a reward-video button: on click it kills tweens with the id "ContinueCounter", then asks
 * GUIManager to start one of three reward-video flows chosen by IsGift and IsSkipLevel. The Image
 * and Button are looked up once, the click listener is attached each time the object is enabled
 * and removed on disable, so repeated enable cycles leave one listener.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DG.Tweening;
using UnityEngine.Events;

public class IsVideoAvailable : MonoBehaviour
{
    
    private Image m_Image;
    private Button m_Button;
    public bool IsGift = false;
    public bool IsSkipLevel = false;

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

        m_Button.interactable = true;
            m_Button.AddListener(onVideoContinueClicked);
    }
    

    private void OnDisable()
    {
        m_Button.RemoveListener(onVideoContinueClicked);
    }

    private void onVideoContinueClicked()
    {         
         DOTween.Kill("ContinueCounter");
         
        // IsGift takes precedence: when it is true, IsSkipLevel is ignored.
        if (!IsGift)
        {
            if (IsSkipLevel)
            {
                GUIManager.Instance.SkipLevelUIWithRewardVideo();
            }
            else
            {
                GUIManager.Instance.ContinueGameUIWithRewardVideo();
            }
        }
        else
        {
            GUIManager.Instance.ShowOneMoreGiftRewardVideo();
        }
    }
}
