/*
 * Gates an avatar button behind a rewarded video, with unlock state read and written through
 * DataManager under the sprite's name. A locked avatar whose first-child Image is showing gets a
 * click handler that plays a reward video. An unlocked avatar, or one just rewarded, hides that
 * Image and on click copies its sprite into the shared avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarSelector : MonoBehaviour
{
    #region Private Fields
    private Button m_Button;

    private Avatar m_Avatar;

    private Image m_RewardVideoImage;
    #endregion

    #region Methods
    private void Awake()
    {
        if (m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }

        if (m_Avatar == null)
        {
            m_Avatar = GetComponent<Avatar>();
        }

        // The first child's Image is used as the reward-video marker; with no child it stays null.
        if (m_RewardVideoImage == null && transform.childCount > 0 && transform.GetChild(0) != null)
        {
            m_RewardVideoImage = transform.GetChild(0).GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        if (Singleton<DataManager>.Instance.IsAvatarUnlocked(m_Avatar.AvatarImageUI.sprite.name) == false)
        {
            // A locked avatar whose marker is hidden gets no click handler.
            if (m_RewardVideoImage != null && m_RewardVideoImage.enabled == true)
            {
                m_Button.AddListener(showRewardOnClick);
            }
        }
        else
        {
            unlockAvatar();
        }
    }

    private void showRewardOnClick()
    {
        Singleton<AdsMediationManager>.Instance.ShowRewardVideo(i_NetworkName =>
        {
            Debug.LogError("Avatar Rewarded");
            var avatarName = string.Empty;

            // The name falls back to empty so the analytics call still runs when the sprite is
            // missing.
            if (m_Avatar != null && m_Avatar.AvatarImageUI != null && m_Avatar.AvatarImageUI.sprite != null)
            {
                avatarName = m_Avatar.AvatarImageUI.sprite.name;
            }
            GoogleAnalyticsV4.instance.LogEvent("Ads", "AvatarRewardVideo", string.Format("AvatarName: {0} AdNetwork: {1}", avatarName, i_NetworkName), 0);
            unlockAvatar();
        });
    }

    private void unlockAvatar()
    {
        if (m_RewardVideoImage != null)
        {
            m_RewardVideoImage.enabled = false;
        }

        if (m_Button != null)
        {
            m_Button.RemoveListener(showRewardOnClick);
        }

        if (m_Avatar != null)
        {
            // This handler performs the actual avatar selection; OnDisable clears it, so
            // re-enabling does not stack copies.
            m_Button.AddListener(() =>
            {
                m_Avatar.SetAvatarToCurrentImage();
            });

            m_Avatar.AvatarImageUI.color = Color.white;
            Singleton<DataManager>.Instance.SetAvatarUnlock(m_Avatar.AvatarImageUI.sprite.name, true);

            GoogleAnalyticsV4.instance.LogEvent("Impression", "Avatar-Selected", m_Avatar.AvatarImageUI.sprite.name, 0);
        }
    }

    private void OnDisable()
    {
        if (m_Button != null)
        {
            // RemoveAllListeners drops only listeners added from code, which covers both the
            // reward and selection handlers.
            m_Button.onClick.RemoveAllListeners();
        }
    }
    #endregion
}
