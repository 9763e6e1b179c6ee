/*
 * Shows the player's avatar in a UI Image. When UpdateImage is set, it copies the shared
 * AvatarImage sprite on enable and follows that object's change event. SetAvatarToCurrentImage
 * pushes this Image's sprite back into AvatarImage, so other subscribed Avatars update too.
 */
using UnityEngine;
using UnityEngine.UI;

public class Avatar : MonoBehaviour
{
    #region Inspector Fields
    public AvatarImage AvatarImage;

    public Image AvatarImageUI;

    /// <summary>
    /// OnEnable copies and subscribes only under this test, and OnDisable unsubscribes under the
    /// same test. The pair stays matched only if neither this flag nor AvatarImageUI changes while
    /// the component is enabled.
    /// </summary>
    public bool UpdateImage;
    #endregion

    #region Private Fields
    private Button m_Button;
    #endregion

    #region Methods
    private void Awake()
    {
        if (m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }

        if (AvatarImageUI == null)
        {
            AvatarImageUI = GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        if (m_Button != null)
        {
            // The button accepts clicks only while the social auto-login flag is set.
            m_Button.interactable = Singleton<DataManager>.Instance.IsSocialAutoLogin;
        }

        if (UpdateImage && AvatarImageUI != null)
        {
            onImageChanged();
            AvatarImage.OnImageChanged += onImageChanged;
        }
    }

    private void OnDisable()
    {
        if (UpdateImage && AvatarImageUI != null)
        {
            AvatarImage.OnImageChanged -= onImageChanged;
        }
    }

    public void SetAvatarToCurrentImage()
    {
        if (AvatarImage != null)
        {
            AvatarImage.SetSprite(AvatarImageUI.sprite);
        }
    }

    private void onImageChanged()
    {
        // A null shared sprite leaves the current UI sprite in place.
        if (AvatarImageUI != null && AvatarImage.GetSprite() != null)
        {
            AvatarImageUI.sprite = AvatarImage.GetSprite();
        }
    }
    #endregion
}
