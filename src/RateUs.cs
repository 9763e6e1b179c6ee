/// <summary>
/// Handles the three answers to the rate prompt. Each answer sends an analytics impression with the
/// same label of social names and play statistics. Yes marks the game as rated and opens the store
/// page. No forbids the prompt from showing again. Later only logs.
/// </summary>
public class RateUs : UnityEngine.MonoBehaviour
{
    #region PublicMethods

    public void Show()
    {
        // The flag is stored before the URL opens, so it stays set even after the player leaves
        // the app.
        Singleton<DataManager>.Instance.IsRated = true;
        string label = string.Format("Social: (Fb: {0} GC: {1} GP: {2}) GameLaunch: {3} TotalGameRounds: {4} Diamonds: {5} StrikesBest: {6} TotalVideosWatched: {7}",
                                     Singleton<DataManager>.Instance.FacebookUserName,
                                     Singleton<DataManager>.Instance.GameCenterUserName,
                                     Singleton<DataManager>.Instance.GooglePlayUserName,
                                     Singleton<DataManager>.Instance.GameLaunch,
                                     Singleton<DataManager>.Instance.TotalGameRounds,
                                     Singleton<DataManager>.Instance.Diamonds,
                                     Singleton<DataManager>.Instance.StrikesBest,
                                     Singleton<DataManager>.Instance.TotalVideosWatched);

        GoogleAnalyticsV4.instance.LogEvent("Impression", "RateUs-Yes", label, 0);

        Singleton< GUIManager >.Instance.OpenRateUsURL();
    }

    public void Close()
    {
        // Only this answer sets the forbidden flag. Later leaves every flag unchanged, so the
        // prompt can appear again.
        Singleton<DataManager>.Instance.IsShowRateForbidden = true;

        string label = string.Format("Social: (Fb: {0} GC: {1} GP: {2}) GameLaunch: {3} TotalGameRounds: {4} Diamonds: {5} StrikesBest: {6} TotalVideosWatched: {7}",
                                     Singleton<DataManager>.Instance.FacebookUserName,
                                     Singleton<DataManager>.Instance.GameCenterUserName,
                                     Singleton<DataManager>.Instance.GooglePlayUserName,
                                     Singleton<DataManager>.Instance.GameLaunch,
                                     Singleton<DataManager>.Instance.TotalGameRounds,
                                     Singleton<DataManager>.Instance.Diamonds,
                                     Singleton<DataManager>.Instance.StrikesBest,
                                     Singleton<DataManager>.Instance.TotalVideosWatched);

        GoogleAnalyticsV4.instance.LogEvent("Impression", "RateUs-No", label, 0);
    }

    public void Later()
    {
        string label = string.Format("Social: (Fb: {0} GC: {1} GP: {2}) GameLaunch: {3} TotalGameRounds: {4} Diamonds: {5} StrikesBest: {6} TotalVideosWatched: {7}",
                                     Singleton<DataManager>.Instance.FacebookUserName,
                                     Singleton<DataManager>.Instance.GameCenterUserName,
                                     Singleton<DataManager>.Instance.GooglePlayUserName,
                                     Singleton<DataManager>.Instance.GameLaunch,
                                     Singleton<DataManager>.Instance.TotalGameRounds,
                                     Singleton<DataManager>.Instance.Diamonds,
                                     Singleton<DataManager>.Instance.StrikesBest,
                                     Singleton<DataManager>.Instance.TotalVideosWatched);

        // The action text is the only thing that differs between the three events, so they can be
        // compared by the same label.
        GoogleAnalyticsV4.instance.LogEvent("Impression", "RateUs-Later", label, 0);
    }

    #endregion
}
