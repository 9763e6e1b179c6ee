/*
 * On enable, marks the avatar hand-pointing hint as shown and sends one analytics impression. The
 * label of that impression is a snapshot of the player's social names and progress counters.
 */
using UnityEngine;
using UnityEngine.UI;

public class Avatars : MonoBehaviour
{
    #region Inspector Fields
    public AvatarList AvatarsList;

    public GameObject AvatarsPanel;

    public GameObject AvatarGameObjectToClone;
    #endregion

    #region Private Fields
    #endregion

    #region Methods
    private void OnEnable()
    {
        Singleton<DataManager>.Instance.IsAvatarHandPointingShown = true;

        // Values fill the numbered placeholders in order, so any added value needs a new
        // placeholder.
        var log = string.Format("Social: (Fb: {0} GC: {1}) GameLaunch: {2} TotalGameRounds: {3} Diamonds: {4} StrikesBest: {5} TotalVideosWatched: {6}", Singleton<DataManager>.Instance.FacebookUserName, Singleton<DataManager>.Instance.GameCenterUserName, Singleton<DataManager>.Instance.GameLaunch, Singleton<DataManager>.Instance.TotalGameRounds, Singleton<DataManager>.Instance.Diamonds, Singleton<DataManager>.Instance.StrikesBest, Singleton<DataManager>.Instance.TotalVideosWatched);
        GoogleAnalyticsV4.instance.LogEvent("Impression", "AvatarsList-Selection", log, 0);
    }
    #endregion
}
