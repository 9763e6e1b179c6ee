/*
 * Offers to continue after a high-score run, paid either with diamonds or by watching a reward
 * video. Show chooses the option: diamonds when remote settings ask for it or no reward video is
 * loaded, otherwise the video. The diamond price grows with StrikesBest within remote minimum and
 * maximum bounds. Both paid paths end in goToHighScore, which opens the lives video screen when no
 * lives remain and otherwise moves play on to the next game. The No path only sends an analytics
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreContinue : MonoBehaviour
{
    public GameObject Panel;
    public GameObject DiamondsContainer;
    public GameObject RewardVideoContainer;
    public Button OpenScreenButton;
    public Button YesDiamondsButton;
    public Button YesRewardVideoButton;
    public Button OpenStoreButton;
    public Button NoButton;
    public Text DiamondsValueText;

    /// <summary>
    /// Price is the minimum plus two per best strike, clamped to the remote range; with min 10 and
    /// max 50, StrikesBest 7 gives 10 + 14 = 24, while StrikesBest 30 gives 70, which is cut to 50.
    /// </summary>
    public int DiamondsCost { get { return Mathf.Clamp(MinDiamondsValue + Singleton<DataManager>.Instance.StrikesBest * 2, MinDiamondsValue, MaxDiamondsValue); } }
    public int MinDiamondsValue { get { return Singleton<RemoteSettingsManager>.Instance.MinHighScoreContinueDiamonds; } }
    public int MaxDiamondsValue { get { return Singleton<RemoteSettingsManager>.Instance.MaxHighScoreContinueDiamonds; } }
    public bool IsDiamondsBased { get { return Singleton<RemoteSettingsManager>.Instance.IsHighScoreContinueDiamondsBased; } }

    /// <summary>
    /// Paired with OnDisable, so each enable and disable cycle adds and then removes the same three
    /// handlers.
    /// </summary>
    private void OnEnable()
    {
        if(YesDiamondsButton != null)
        YesDiamondsButton.AddListener(YesContinueFromHighScoreClicked);

        if(YesRewardVideoButton != null)
        YesRewardVideoButton.AddListener(YesRewardVideoContinueFromHighScoreClicked);

        if(NoButton != null)
        NoButton.AddListener(NoClicked);
    }

    private void OnDisable()
    {
        if(YesDiamondsButton != null)
        YesDiamondsButton.RemoveListener(YesContinueFromHighScoreClicked);

        if(YesRewardVideoButton != null)
        YesRewardVideoButton.RemoveListener(YesRewardVideoContinueFromHighScoreClicked);

        if(NoButton != null)
        NoButton.RemoveListener(NoClicked);
    }

    public void Show()
    {
        // Show does nothing at all unless both the panel and the price text are assigned.
        if (Panel != null && DiamondsValueText != null)
        {
            // Diamonds act as the fallback, so a player is still offered a way to continue when no
            // video is ready.
            if (IsDiamondsBased || !Singleton<AdsMediationManager>.Instance.IsRewardVideoLoaded())
            {
                if (DiamondsContainer != null)
                {
                    DiamondsContainer.SetActive(true);
                }

                if (RewardVideoContainer != null)
                {
                    RewardVideoContainer.SetActive(false);
                }

                DiamondsValueText.text = DiamondsCost.ToString();

                if (YesDiamondsButton != null)
                {
                    // The Yes and Store buttons use opposite tests, so exactly one of them shows;
                    // with a price of 24 and 20 diamonds, only the store button appears.
                    YesDiamondsButton.gameObject.SetActive(DiamondsCost <= Singleton<DataManager>.Instance.Diamonds);
                }

                if (OpenStoreButton != null)
                {
                    OpenStoreButton.gameObject.SetActive(!(DiamondsCost <= Singleton<DataManager>.Instance.Diamonds));
                }
            }
            else
            {
                if (DiamondsContainer != null)
                {
                    DiamondsContainer.SetActive(false);
                }

                if (RewardVideoContainer != null)
                {
                    RewardVideoContainer.SetActive(true);
                }
            }

            Panel.SetActive(true);
        }
    }

    public void YesRewardVideoContinueFromHighScoreClicked()
    {
        string label = string.Format("TotalGameRounds: {0} DiamondsCost: {1} Diamonds: {2} StrikesBest: {3} TotalVideosWatched: {4}",
                        Singleton<DataManager>.Instance.TotalGameRounds,
                        DiamondsCost,
                        Singleton<DataManager>.Instance.Diamonds,
                        Singleton<DataManager>.Instance.StrikesBest,
                        Singleton<DataManager>.Instance.TotalVideosWatched);

        // The start event is sent before the ad plays, and the finish event is sent only from the
        // completion callback, so the two counts can be compared.
        GoogleAnalyticsV4.instance.LogEvent("Impression", "ContinueFromHighScoreRewardVideo-Start", label, 0);

        Debug.LogError("Showing ContinueHighScore Reward Video...");
        // The ad name passed to the callback is ignored; play moves on only once the reward
        // callback runs.
        Singleton<AdsMediationManager>.Instance.ShowRewardVideo((i_AdName) => {
            Debug.LogError("ContinueHighScore Reward Finished");
            GoogleAnalyticsV4.instance.LogEvent("Impression", "ContinueFromHighScoreRewardVideo-Finish", "None", 0);
            goToHighScore();
        });
    }

    public void YesContinueFromHighScoreClicked()
    {
        // The balance is checked again at click time because it can change after Show set up the
        // buttons; with too few diamonds the click does nothing.
        if (DiamondsCost <= Singleton<DataManager>.Instance.Diamonds)
        {
            string label = string.Format("TotalGameRounds: {0} DiamondsCost: {1} Diamonds: {2} StrikesBest: {3} TotalVideosWatched: {4}",
                            Singleton<DataManager>.Instance.TotalGameRounds,
                            DiamondsCost,
                            Singleton<DataManager>.Instance.Diamonds,
                            Singleton<DataManager>.Instance.StrikesBest,
                            Singleton<DataManager>.Instance.TotalVideosWatched);

            GoogleAnalyticsV4.instance.LogEvent("Impression", "HighScoreContinue-Yes", label, 0);

            // A negative amount takes the price off the balance before play continues.
            Singleton<DataManager>.Instance.AddDiamonds(-DiamondsCost, false, true);

            goToHighScore();
        }
    }

    private void goToHighScore()
    {
        // With zero lives the lives video screen opens and the game switch below is skipped
        // entirely.
        if (Singleton<DataManager>.Instance.Lives == 0)
        {
            Singleton<GUIManager>.Instance.Screens.WatchVideoToAddLives.SetActive(true);
            return;
        }

        // Play moves to the next game, the retry and lives UI is refreshed, and levels are set
        // from the best strike count.
        Singleton<GameManager>.Instance.SwitchLanes(Singleton<GameManager>.Instance.NextGame, null);
        Singleton<GUIManager>.Instance.ShowRetryImages(Singleton<GameManager>.Instance.RetryAmount);
        Singleton<GUIManager>.Instance.SwitchLivesGameObject();
        Singleton<GUIManager>.Instance.FlyInTween();
        Singleton<GUIManager>.Instance.FlyOutTween();
        Singleton<DataManager>.Instance.SetLevels(Singleton<DataManager>.Instance.StrikesBest);
    }

    public void NoClicked()
    {
        // Declining only logs the same state label as the other paths; it does not hide the panel.
        string label = string.Format("TotalGameRounds: {0} DiamondsCost: {1} Diamonds: {2} StrikesBest: {3} TotalVideosWatched: {4}",
                        Singleton<DataManager>.Instance.TotalGameRounds,
                        DiamondsCost,
                        Singleton<DataManager>.Instance.Diamonds,
                        Singleton<DataManager>.Instance.StrikesBest,
                        Singleton<DataManager>.Instance.TotalVideosWatched);

        GoogleAnalyticsV4.instance.LogEvent("Impression", "HighScoreContinue-No", label, 0);
    }
}
