/*
 * Runs the game's menu and in-round UI: it decides which screen is shown, flies the title menu out
 * and the in-game controls in when a round starts, and keeps the retry icons and floating diamond
 * texts up to date. It also runs the rewarded-video and diamond-paid flows for continuing,
 * skipping and extra lives. OnSceneLoaded parks the fly-in panels offscreen and shows the welcome
 * screen. After one second it offers at most one prompt: social login, rate-us or high-score
 * continue. OnTouchDown then starts a round from idle, or asks for a video when lives are out.
 * Most tweens use this object as their DOTween id, so id-based DOTween calls reach them together.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GUIManager : Singleton<GUIManager>
{
    public Screens Screens;
    public Text Title;
    public Text SubTitle;
    public HighScoreContinue HighScoreContinue;
    public GameObject SocialLoginUIButton;
    public GameObject SocialLoginScreen;
    public GameObject Bottom;
    public float RestartButtonDuration = 1f;
    public GameObject RestartFlyIn;
    public RectTransform FlyIn;
    public Transform[] RetryTransform;
    public Gift Gift;
    public Image CameraSwitchButton;
    private Vector3 m_OrgTop;
    private Vector3 m_OrgBottom;
    /// <summary>
    /// Resting local position that RestartFlyInTween tweens back to after OnSceneLoaded pushes the
    /// panel upward.
    /// </summary>
    private Vector3 m_OrgRestartFlyInPosition;
    /// <summary>
    /// Resting local position whose x FlyInTween returns to after OnSceneLoaded parks the panel
    /// offscreen to the left.
    /// </summary>
    private Vector3 m_OrgFlyInPosition;
    public RectTransform DiamondHUDPos;
    public Text[] DiamondTexts;
    public float DiamondTextAnimationSpeed = .5f;
    public float DiamondTextAnimationSpeed2 = .5f;
    public AvatarList AvatarList;
    public Action BallsItemDeselect;
    public Action PinsItemDeselect;
    public Action LanesItemDeselect;
    public GameObject LivesGameObject;
    public GameObject PinsScoreGameObject;
    public string IOSRateUsURL;
    public string AndroidRateUsURL;

    /// <summary>
    /// Taps counted by DiamondsCheat; it resets to 0 each time the reward is granted.
    /// </summary>
    private int m_DiamondsCheatClickCount;
    /// <summary>
    /// Calls to ShowHaptic; it is never reset, so from the sixth call on, every call opens the
    /// haptic screen.
    /// </summary>
    private int m_ShowHaptic;
    /// <summary>
    /// Last diamond cost paid to continue or skip; it is only read back as a field in analytics
    /// events.
    /// </summary>
    private int m_PrevDiamondsContinueValue;

    public override void Awake()
    {
        base.Awake();

        // Positions are captured before OnSceneLoaded moves the panels, so the fly-in tweens have
        // their resting spots to return to.
        m_OrgBottom = Bottom.transform.position;
        m_OrgRestartFlyInPosition = RestartFlyIn.transform.localPosition;
        m_OrgFlyInPosition = FlyIn.transform.localPosition;

        // A zero-duration fade makes every diamond text transparent at once, until SetDiamondText
        // fades one in.
        for (int i = 0; i < DiamondTexts.Length; i++)
            DiamondTexts[i].DOFade(0, 0);
    }

    public override void OnSceneLoaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
    {
        base.OnSceneLoaded(i_Scene, i_LoadSceneMode);

        RestartFlyIn.SetActive(false);
        // Moves the panel to x 0, 300 units above its current local y, and sets z to 0;
        // RestartFlyInTween brings it back down.
        RestartFlyIn.transform.localPosition = new Vector3(0, RestartFlyIn.transform.localPosition.y + 300f, 0);
        FlyIn.gameObject.SetActive(false);
        // A zero-duration tween jumps the panel one and a half screen widths to the left, e.g. to
        // x -1620 on a 1080-pixel-wide screen.
        FlyIn.DOLocalMoveX(-Screen.width * 1.5f, 0);

        ShowScreen(Screens.Welcome);

        AvatarList.OnSceneLoaded();

        // The flag is cleared first, so the gift reminder shows once per collected gift while
        // notifications stay disallowed.
        if (DataManager.Instance.WasGiftCollected && !DataManager.Instance.IsNotificationAllowed)
        {
            DataManager.Instance.WasGiftCollected = false;

            Debug.LogError("Showing Gift Reminder permission screen");
            Screens.GiftReminder.SetActive(true);
        }

        // The third argument makes the one-second delay ignore Unity's time scale. Each branch
        // below that shows a prompt returns, so one scene load shows at most one of them.
        DOVirtual.DelayedCall(1, () =>
        {
            // Qualifies after more rounds than the configured threshold, or early for strong
            // players: e.g. 3 rounds with a best of 10 strikes already passes.
            if (DataManager.Instance.CurrentGameRounds > GameManager.Instance.TotalGameRoundsForSocialLogin ||
                (DataManager.Instance.CurrentGameRounds > 2 && DataManager.Instance.StrikesBest >= 10))
            {
                // The static dismissed flag is set before the prompt opens, so it is offered at
                // most once while the flag stays set. Players already auto-logging in are skipped.
                if (!GameManager.s_IsSocialLoginDismissed)
                {
                    if (!DataManager.Instance.IsSocialAutoLogin && !DataManager.Instance.IsFacebookSocialAutoLogin)
                    {
                        GameManager.s_IsSocialLoginDismissed = true;

                        ShowSocialLogin();
                        return;
                    }
                }
            }

            // Same pattern as social login: past the rate-us threshold, or more than 4 rounds with
            // a best of at least 20 strikes.
            if (DataManager.Instance.CurrentGameRounds > GameManager.Instance.TotalGameRoundsForRateUs ||
                (DataManager.Instance.CurrentGameRounds > 4 && DataManager.Instance.StrikesBest >= 20))
            {
                if (!GameManager.s_IsRateUsDismissed)
                {
                    GameManager.s_IsRateUsDismissed = true;

                    ShowRateUs();
                    return;
                }
            }

            // Only before any round is played, with a best above 2 strikes and no tutorial start;
            // the nested delay puts the continue offer about two seconds after load.
            if (DataManager.Instance.CurrentGameRounds == 0 && DataManager.Instance.StrikesBest > 2 && !DataManager.Instance.StartWithTutorial)
            {
                DOVirtual.DelayedCall(1, () =>
                {
                    HighScoreContinue.Show();

                }, true).SetId(this);
            }
        }, true).SetId(this);
    }

    void Start()
    {
        // An amount of 0 hides every retry icon at startup.
        ShowRetryImages(0);
    }

    /// <summary>
    /// Shows the first i_Amount icons and hides the rest. Once the best score reaches
    /// HighscoreTo1Retry, any nonzero amount is capped at 1. Example with 3 icons and amount 2:
    /// icons 0 and 1 pop in, staggered by 0.1 s, and icon 2 is hidden. Icons that are already
    /// active are kept without replaying their animation.
    /// </summary>
    public void ShowRetryImages(int i_Amount)
    {
        if (DataManager.Instance.StrikesBest >= GameManager.Instance.HighscoreTo1Retry && i_Amount != 0)
            i_Amount = 1;

        for (int i = 0; i < RetryTransform.Length; i++)
        {
            if (i < i_Amount)
            {
                if (!RetryTransform[i].gameObject.activeSelf)
                {
                    RetryTransform[i].gameObject.SetActive(true);
                    RetryTransform[i].localScale = Vector3.zero;
                    RetryTransform[i].DOScale(Vector3.one, .3f).SetDelay(i * 0.1f).SetEase(Ease.OutQuad).SetId(this);
                }
            }
            else
                RetryTransform[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shrinks and then deactivates the last active icon, scanning from the end. The loop breaks
    /// right away, so the captured loop variable i still holds that index when OnComplete runs.
    /// </summary>
    public void DecreaseRetryImage()
    {
        for (int i = RetryTransform.Length - 1; i >= 0; i--)
        {
            if (RetryTransform[i].gameObject.activeSelf)
            {
                RetryTransform[i].DOScale(Vector3.zero, .25f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    RetryTransform[i].gameObject.SetActive(false);
                });
                break;
            }
        }
    }

    public void ShowScreenWelcomeScreen()
    {
        ShowScreen(Screens.Welcome);
    }

    public void ShowScreenStore()
    {
        ShowScreen(Screens.Store);
    }

    /// <summary>
    /// Hides every screen first, so only the requested one ends up visible; i_HideHUD is passed on
    /// to Screens.HideAll.
    /// </summary>
    public void ShowScreen(GameObject i_Screen, bool i_HideHUD = false)
    {
        Screens.HideAll(i_HideHUD);

        i_Screen.SetActive(true);
    }

    public void HideScreen(GameObject i_Screen)
    {
        i_Screen.SetActive(false);
    }

    /// <summary>
    /// Only reacts while input is idle. With zero lives it opens the watch-video screen, unless
    /// lives are unlimited, the gift game is current or the game starts with the tutorial.
    /// </summary>
    public void OnTouchDown()
    {
        if (GameManager.Instance.CurrentInputState == GameInputState.Idle)
        {
            if (DataManager.Instance.Lives == 0 && !DataManager.Instance.UnlimitedLives && GameManager.Instance.CurrentGame != GameManager.Instance.GiftGame
                && !DataManager.Instance.GetBool(eDataTypeInt.StartWithTutorial, false))
            {
                ShowWatchVideoToAddLives();
                return;
            }

            GameManager.Instance.InitGame(GameManager.Instance.CurrentGame);

            // The retry icons and the lives-to-pins HUD swap are set up only when InitGame leaves
            // GameStarted false.
            if (!GameManager.Instance.GameStarted)
            {
                ShowRetryImages(GameManager.Instance.RetryAmount);
                SwitchLivesGameObject();
            }

            FlyOutTween();

            // The gift game flies the menu out but brings in no in-game controls.
            if (GameManager.Instance.CurrentGame != GameManager.Instance.GiftGame)
                FlyInTween();
        }
    }

    /// <summary>
    /// Fades the titles and moves the menu parts offscreen relative to where they are now. During
    /// the social button's 3-second move, the login screen is hidden on every update, so it cannot
    /// reopen mid-flight.
    /// </summary>
    public void FlyOutTween()
    {
        Title.DOFade(0f, 1).SetId(this);
        SubTitle.DOKill();
        SubTitle.DOFade(0f, 1).SetId(this);
        HighScoreContinue.OpenScreenButton.transform.DOLocalMoveX(1000, 3).SetRelative().SetId(this);
        SocialLoginUIButton.transform.DOLocalMoveX(-1000, 3).SetRelative().OnUpdate(HideSocialLoginScreen).OnComplete(HideSocialLoginScreen).SetId(this);
        Bottom.transform.DOLocalMoveY(-1000, 1.5f).SetRelative().SetId(this);
        Gift.Particles.SetActive(false);
    }

    /// <summary>
    /// Opens only when DOTween reports no tween on HighScoreContinue.OpenScreenButton.
    /// </summary>
    public void ShowSocialLoginScreen()
    {
        if (!DOTween.IsTweening(HighScoreContinue.OpenScreenButton, false))
            SocialLoginScreen.SetActive(true);
    }

    public void HideSocialLoginScreen()
    {
        SocialLoginScreen.SetActive(false);
    }

    public void FlyInTween()
    {
        RestartFlyInTween();
        FlyIn.gameObject.SetActive(true);
        FlyIn.DOLocalMoveX(m_OrgFlyInPosition.x, RestartButtonDuration).SetId(this);
    }

    public void RestartFlyInTween()
    {
        RestartFlyIn.SetActive(true);
        RestartFlyIn.transform.DOLocalMove(m_OrgRestartFlyInPosition, RestartButtonDuration).SetId(this);
    }

    /// <summary>
    /// When the video finishes, it clears all screens, starts the gift game and sets the current
    /// diamonds to 0.
    /// </summary>
    public void ShowOneMoreGiftRewardVideo()
    {
        GoogleAnalyticsV4.instance.LogEvent("Impression", "ShowOneMoreGift-Start", "None", 0);
        ShowRewardVideo(() =>
        {
            GoogleAnalyticsV4.instance.LogEvent("Impression", "ShowOneMoreGift-Finish", "None", 0);

            Screens.HideAll(false);
            GameManager.Instance.InitGame(GameManager.Instance.GiftGame);
            DataManager.Instance.CurrentDiamonds = 0;
        });
    }

    /// <summary>
    /// i_Callback runs only from the ad manager's reward-finished callback; if that callback never
    /// fires, nothing is granted.
    /// </summary>
    public void ShowRewardVideo(Action i_Callback)
    {
        AdsMediationManager.Instance.ShowRewardVideo((string i_AdName) =>
        {
            Debug.LogError("Reward Finished");

            i_Callback.InvokeSafe();
        });
    }

    public void SendButtonImpression(string i_ButtonName)
    {
        // E.g. "Store" becomes "Store-Clicked".
        string buttonName = string.Format("{0}-Clicked", i_ButtonName);

        GoogleAnalyticsV4.instance.LogEvent("Impression", buttonName, "None", 0);
    }

    /// <summary>
    /// The four Open methods log an analytics impression, then open an external page in the system
    /// browser.
    /// </summary>
    public void OpenFacebookPage()
    {
        GoogleAnalyticsV4.instance.LogEvent("Impression", "OpenFacebookUrl", "PelteNix", 0);
        Application.OpenURL("https://www.facebook.com/peltenix");
    }

    public void OpenInstagramPage()
    {
        GoogleAnalyticsV4.instance.LogEvent("Impression", "OpenInstagramPage", "PelteNix", 0);
        Application.OpenURL("https://www.instagram.com/peltenixstudio/");
    }

    public void OpenTwitterPage()
    {
        GoogleAnalyticsV4.instance.LogEvent("Impression", "OpenTwitterPage", "PelteNix", 0);
        Application.OpenURL("https://twitter.com/peltenixstudios");
    }

    public void OpenWebsite()
    {
        GoogleAnalyticsV4.instance.LogEvent("Impression", "OpenWebsite", "PelteNix", 0);
        Application.OpenURL("http://peltenix.example");
    }

    /// <summary>
    /// Only counts when the remote setting allows it. The 11th tap grants 500 diamonds, moves the
    /// saved gift time back 60 minutes, reloads it into Gift and sets lives to 3.
    /// </summary>
    public void DiamondsCheat()
    {
        if (RemoteSettingsManager.Instance.DiamondsCheat)
        {
            m_DiamondsCheatClickCount++;
            if (m_DiamondsCheatClickCount > 10)
            {
                DataManager.Instance.AddDiamonds(500, false, true);
                m_DiamondsCheatClickCount = 0;
                DataManager.Instance.SaveGiftTime(Gift.GiftTime.AddMinutes(-60));
                Gift.GiftTime = DataManager.Instance.GetGiftTime();
                DataManager.Instance.Lives = 3;
            }
        }
    }

    public void ShowHaptic()
    {
        m_ShowHaptic++;

        if (m_ShowHaptic > 5)
            Screens.HapticScreen.SetActive(true);
    }

    /// <summary>
    /// Does nothing if the saved diamonds are below the cost. Otherwise it shows one retry icon,
    /// records the cost, deducts it with a negative AddDiamonds and continues the round.
    /// </summary>
    public void ContinueGameUIWithDiamonds(int i_DiamondsValue)
    {
        if (DataManager.Instance.GetInt(eDataTypeInt.Diamonds, 0) >= i_DiamondsValue)
        {
            ShowRetryImages(1);
            m_PrevDiamondsContinueValue = i_DiamondsValue;
            DataManager.Instance.AddDiamonds(-i_DiamondsValue, false, true);
            GameManager.Instance.ContinueGame();
            GoogleAnalyticsV4.instance.LogEvent("Continue", "Diamonds", string.Format("DiamondsLeft: {0} Cost: {1} Strikes: {2} BestStrikes: {3} Lives: {4}", DataManager.Instance.Diamonds, i_DiamondsValue, DataManager.Instance.CurrentStrikes, DataManager.Instance.StrikesBest, DataManager.Instance.Lives), 0);
        }
    }

    /// <summary>
    /// Unlike OneMoreRetryUIWithRewardVideo, this uses up one of the session's continues before
    /// continuing.
    /// </summary>
    public void ContinueGameUIWithRewardVideo()
    {
        ShowRewardVideo(() =>
        {
            GameManager.Instance.NumOfContinuesPerSession--;
            ShowRetryImages(1);
            GameManager.Instance.ContinueGame();
            DataManager.Instance.TotalVideosWatched++;
            Screens.HideAll(false);

            GoogleAnalyticsV4.instance.LogEvent("Continue", "RewardVideo", string.Format("Diamonds: {0} TotalVideosWatched: {1} PrevDiamondsContinue: {2} Strikes: {3} BestStrikes: {4} Lives: {5}", DataManager.Instance.Diamonds, DataManager.Instance.TotalVideosWatched, m_PrevDiamondsContinueValue, DataManager.Instance.CurrentStrikes, DataManager.Instance.StrikesBest, DataManager.Instance.Lives), 0);
        });
    }

    public void OneMoreRetryUIWithRewardVideo()
    {
        ShowRewardVideo(() =>
        {
            ShowRetryImages(1);
            GameManager.Instance.ContinueGame();
            DataManager.Instance.TotalVideosWatched++;
            Screens.HideAll(false);

            GoogleAnalyticsV4.instance.LogEvent("Continue", "OneMoreRetry", string.Format("Diamonds: {0} TotalVideosWatched: {1} PrevDiamondsContinue: {2} Strikes: {3} BestStrikes: {4} Lives: {5}", DataManager.Instance.Diamonds, DataManager.Instance.TotalVideosWatched, m_PrevDiamondsContinueValue, DataManager.Instance.CurrentStrikes, DataManager.Instance.StrikesBest, DataManager.Instance.Lives), 0);
        });
    }

    /// <summary>
    /// Grants GameManager's configured lives and closes the prompt only after the video finishes.
    /// </summary>
    public void AddLivesWithRewardVideo()
    {
        ShowRewardVideo(() =>
        {
            DataManager.Instance.Lives += GameManager.Instance.LivesToAddAfterVideo;
            Screens.WatchVideoToAddLives.SetActive(false);

            GoogleAnalyticsV4.instance.LogEvent("Impression", "AddLivesVideo", string.Format("Diamonds: {0} TotalVideosWatched: {1} PrevDiamondsContinue: {2} Strikes: {3} BestStrikes: {4} Lives: {5}", DataManager.Instance.Diamonds, DataManager.Instance.TotalVideosWatched, m_PrevDiamondsContinueValue, DataManager.Instance.CurrentStrikes, DataManager.Instance.StrikesBest, DataManager.Instance.Lives), 0);
        });
    }

    public void ShowWatchVideoToAddLives()
    {
        Screens.WatchVideoToAddLives.SetActive(true);
    }

    public void DontAddLivesWithRewardVideo()
    {
        Screens.WatchVideoToAddLives.SetActive(false);
    }

    /// <summary>
    /// Same affordability check as ContinueGameUIWithDiamonds. The event is logged before SkipLevel
    /// runs, so it records the state before the skip.
    /// </summary>
    public void SkipLevelGameUIWithDiamonds(int i_DiamondsValue)
    {
        if (DataManager.Instance.GetInt(eDataTypeInt.Diamonds, 0) >= i_DiamondsValue)
        {
            m_PrevDiamondsContinueValue = i_DiamondsValue;
            DataManager.Instance.AddDiamonds(-i_DiamondsValue, false, true);
            GoogleAnalyticsV4.instance.LogEvent("Continue", "SkipLevelDiamonds", string.Format("DiamondsLeft: {0} Cost: {1} Strikes: {2} BestStrikes: {3}", DataManager.Instance.Diamonds, i_DiamondsValue, DataManager.Instance.CurrentStrikes, DataManager.Instance.StrikesBest), 0);
            GameManager.Instance.SkipLevel();
        }
    }

    /// <summary>
    /// Uses up a session continue, counts the video, clears the screens, logs and then skips the
    /// level.
    /// </summary>
    public void SkipLevelUIWithRewardVideo()
    {
        ShowRewardVideo(() =>
        {
            GameManager.Instance.NumOfContinuesPerSession--;
            DataManager.Instance.TotalVideosWatched++;
            Screens.HideAll(false);
            GoogleAnalyticsV4.instance.LogEvent("Continue", "SkipLevelRewardVideo", string.Format("Diamonds: {0} TotalVideosWatched: {1} PrevDiamondsContinue: {2} Strikes: {3} BestStrikes: {4}", DataManager.Instance.Diamonds, DataManager.Instance.TotalVideosWatched, m_PrevDiamondsContinueValue, DataManager.Instance.CurrentStrikes, DataManager.Instance.StrikesBest), 0);
            GameManager.Instance.SkipLevel();
        });
    }

    /// <summary>
    /// Skipped if the player is already authenticated with PlayFab.
    /// </summary>
    public void ShowSocialLogin()
    {
        if (!LoginHandler.IsPlayFabAuthenticated())
            Screens.SocialLogin.SetActive(true);
    }

    /// <summary>
    /// Stays hidden once the player has rated or the prompt is forbidden.
    /// </summary>
    public void ShowRateUs()
    {
        if (!DataManager.Instance.IsRated && !DataManager.Instance.IsShowRateForbidden)
            Screens.RateUs.SetActive(true);
    }

    /// <summary>
    /// Pops a diamond text at the pickup's screen position and sends it to the HUD. With both
    /// speeds at 0.5 s: from 0 to 0.5 s it fades in, scales up and rises by one world unit as
    /// projected on screen. At 0.75 s it starts moving to DiamondHUDPos, arriving at 1.25 s, and
    /// i_CallBack fires. From 1.0 s it fades and shrinks over 0.35 s. The index must be within
    /// DiamondTexts.
    /// </summary>
    public void SetDiamondText(int i_DiamondTextNumber, Vector3 i_DiamondPosition, TweenCallback i_CallBack)
    {
        DiamondTexts[i_DiamondTextNumber].gameObject.SetActive(true);

        DiamondTexts[i_DiamondTextNumber].DOFade(0f, 0);
        DiamondTexts[i_DiamondTextNumber].transform.localScale = Vector3.zero;
        DiamondTexts[i_DiamondTextNumber].transform.position = Camera.main.WorldToScreenPoint(i_DiamondPosition);
        DiamondTexts[i_DiamondTextNumber].DOFade(1f, DiamondTextAnimationSpeed).SetId(this);
        DiamondTexts[i_DiamondTextNumber].transform.DOMove(Camera.main.WorldToScreenPoint(i_DiamondPosition + Vector3.up), DiamondTextAnimationSpeed).SetEase(Ease.OutBack).SetId(this);
        DiamondTexts[i_DiamondTextNumber].transform.DOScale(Vector3.one, DiamondTextAnimationSpeed).SetEase(Ease.OutBack).SetId(this);
        DOVirtual.DelayedCall(DiamondTextAnimationSpeed2 + 0.25f, i_CallBack).SetId(this);
        DiamondTexts[i_DiamondTextNumber].rectTransform.DOMove(DiamondHUDPos.position, DiamondTextAnimationSpeed2).SetDelay(DiamondTextAnimationSpeed + 0.25f).SetId(this);
        DiamondTexts[i_DiamondTextNumber].DOFade(0f, .35f).SetDelay(DiamondTextAnimationSpeed + 0.25f + DiamondTextAnimationSpeed2 - 0.25f).SetId(this);
        DiamondTexts[i_DiamondTextNumber].transform.DOScale(0, .35f).SetDelay(DiamondTextAnimationSpeed + 0.25f + DiamondTextAnimationSpeed2 - 0.25f).SetId(this);
    }

    public void SwitchLivesGameObject()
    {
        LivesGameObject.SetActive(false);
        PinsScoreGameObject.SetActive(true);
    }

    /// <summary>
    /// Escape is also how Unity reports the Android back button.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            CloseScreenOrExitGame();
    }

    public void ShowPauseScreen()
    {
        Screens.Pause.SetActive(true);
    }

    /// <summary>
    /// Closes an open screen back to the welcome screen first, pauses during play, and otherwise
    /// asks to exit.
    /// </summary>
    public void CloseScreenOrExitGame()
    {
        if (Screens.IsScreenActive)
            ShowScreenWelcomeScreen();
        else if (GameManager.Instance.CurrentInputState == GameInputState.Playing)
            ShowPauseScreen();
        else
            Screens.Exit.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void OpenRateUsURL()
    {
        // Only iPhone players get the iOS link; every other platform, the editor included, opens
        // the Android link.
        Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? IOSRateUsURL : AndroidRateUsURL);
    }
}
