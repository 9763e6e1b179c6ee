/*
 * Fills the leaderboard rows from SocialManager's PlayerRanks. On enable it shows the loading
 * text, allows invites only when logged into Facebook, and copies the current avatar. It then
 * waits until at least six ranks exist before filling rows. Rank j goes into Items[j]. The picture
 * comes from Facebook with staggered delays, from the player's own avatar for their Game Center or
 * Google Play entry, or from a random avatar. Errors are logged and sent to analytics.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUpdater : MonoBehaviour
{
    public Image PlayerAvatarImage;
    public GameObject LeaderBoardItems;
    public Button InviteButton;
    public AvatarList AvatarList;
    public AvatarImage AvatarImageCurrent;
    public LeaderboardUpdaterItem[] Items;
    public Text LoadingText;

    private bool m_IsFinishedLoading;
    /// <summary>
    /// Kept so UpdatePlayerAvatar can swap the picture on the player's own row later.
    /// </summary>
    private LeaderboardUpdaterItem m_LoggedPlayerLeaderboardItem;

    private const string k_Title = "Rank | Name | BestStrikes\n";
    private const string k_Template = "{0} {1} {2}\n";

    void OnEnable()
    {
        LoadingText.gameObject.SetActive(true);
        LeaderBoardItems.SetActive(false);
        InviteButton.interactable = FB.IsLoggedIn;

        if (PlayerAvatarImage != null && AvatarImageCurrent != null && AvatarImageCurrent.GetImage() != null)
        {
            PlayerAvatarImage.sprite = AvatarImageCurrent.GetSprite();
        }

        StartCoroutine(waitForFullPlayerRanks());
    }

    IEnumerator waitForFullPlayerRanks()
    {
        // WaitWhile checks again every frame; if fewer than six ranks ever arrive, the board keeps
        // showing the loading text.
        yield return new WaitWhile(() => (Singleton<SocialManager>.Instance.PlayerRanks.Count < 6));
        updateLeaderBoard();
    }

    private void updateLeaderBoard()
    {
        try
        {
            Debug.LogError("Updating leaderboard...");

            string loggedUserId = Singleton<DataManager>.Instance.CurrentSocialUserName;

            LoadingText.gameObject.SetActive(false);
            LeaderBoardItems.SetActive(true);
            float delay = 0.0f;
            for (int j = 0; j < Singleton<SocialManager>.Instance.PlayerRanks.Count; j++)
            {
                LeaderBoardItem itemData = Singleton<SocialManager>.Instance.PlayerRanks[j];

                if (itemData == null)
                {
                    continue;
                }

                // Ranks past the number of UI rows are dropped.
                if (j >= Items.Length)
                {
                    continue;
                }

                if (Items[j] == null)
                {
                    continue;
                }

                var itemUI = Items[j];

                if (itemUI.DisplayName == null)
                    continue;
                // A row already showing this entry's Id is left untouched, so enabling the board
                // again rewrites only changed rows and does not fetch pictures again.
                if (itemUI.Id == itemData.Id)
                    continue;

                itemUI.Id = itemData.Id;
                if (itemUI.RankPosition != null) itemUI.RankPosition.text = string.Format("{0}", itemData.RankPosition);
                if (itemUI.DisplayName != null) itemUI.DisplayName.text = string.Format("{0}", itemData.DisplayName);
                if (itemUI.BestStrikes != null) itemUI.BestStrikes.text = string.Format("{0}", itemData.BestStrikes);

                // Names made only of whitespace and Arabic or Hebrew characters are passed through
                // Reverse before display.
                if (Regex.IsMatch(itemUI.DisplayName.text, @"^[\s\p{IsArabic}\p{IsHebrew}]+$")) //RTL
                    itemUI.DisplayName.text = itemUI.DisplayName.text.Reverse();

                if (itemUI.ProfileImage == null)
                    continue;

                // The picture stays hidden until SetImage receives a sprite.
                itemUI.ProfileImage.gameObject.SetActive(false);

                // FB
                if (itemData.FacebookId != "None")
                {
                    // The delay grows by 0.1s for each row that gets this far, so requests are
                    // spread out: three such rows start fetching at 0, 0.1 and 0.2 seconds.
                    DOVirtual.DelayedCall(delay, () => {
                        PlayFabHelper.GetFacebookProfileImage(itemData.FacebookId, 
                            (i_Texture) => {
                                // The fetch ends later, so the row, its image and the texture are
                                // all checked again before use.
                                if (itemUI != null && itemUI.ProfileImage != null && i_Texture != null)
                                {
                                    itemUI.SetImage(i_Texture.ConvertToSprite());
                                }
                        });
                    });
                }
                else if ((itemData.GameCenterId != "None" || itemData.GooglePlayId != "None") && itemData.DisplayName == loggedUserId)
                {
                    // A platform entry whose name matches the logged user gets the local avatar
                    // and is remembered for later refreshes.
                    m_LoggedPlayerLeaderboardItem = itemUI;
                    itemUI.SetImage(AvatarImageCurrent.GetSprite());
                }
                else if (AvatarList != null)
                {
                    Sprite randAvatar = AvatarList.GetRandomAvatar();

                    if (randAvatar != null)
                    {
                        itemUI.SetImage(randAvatar);
                    }
                }

                // The outline is cleared first and then set again only on the row whose display
                // name matches the logged user.
                itemUI.Outline.enabled = false;
                if (itemData.DisplayName == loggedUserId)
                {
                    itemUI.Outline.enabled = true;
                }

                delay += 0.1f;
            }

            LeaderBoardItems.SetActive(true);
        }
        catch (Exception e)
        {
            // Any failure partway through the loop leaves earlier rows filled and sends the
            // message and stack trace to analytics.
            string error = string.Format("LeaderboardUpdater-updateLeaderBoard - Error:{0}  Stack:{1}", e.Message, e.StackTrace);
            Debug.LogError(error);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "LeaderboardUpdater-updateLeaderBoard", error, 0);
        }
    }

    public void UpdatePlayerAvatar()
    {
        if (m_LoggedPlayerLeaderboardItem != null)
        {
            // Nothing happens until a fill has found the player's own platform row.
            m_LoggedPlayerLeaderboardItem.SetImage(AvatarImageCurrent.GetSprite());
        }
    }
}
