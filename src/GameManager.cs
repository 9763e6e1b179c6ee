/*
 * Runs the bowling round loop. Two lanes (GameA and GameB) take turns as current and next, and a
 * third gift lane is slotted in at intervals. Pin hits add up until the current lane's target is
 * met. That completes the level, and after a delay SwitchLanes slides the next lane into place and
 * swaps the references. Misses use up a per-level retry budget; when it runs out, play moves to
 * the continue or game-over screens, which take a life and log analytics. Screens groups the UI
 * panels that GUIManager shows and hides, and flags such as m_IsPinsHitEnabled decide whether pin
 * callbacks still count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Analytics;
using EasyEditor;

/// <summary>
/// Serializable so its panel references can be assigned in the inspector of whichever component
/// holds a Screens instance, such as GUIManager.
/// </summary>
[Serializable]
public class Screens
{
    public GameObject HUD;
    public GameObject Welcome;
    public GameObject GameOver;
    public GameObject GameOverContinue;
    public GameObject Settings;
    public GameObject PinsSelection;
    public GameObject LeaderBoard;
    public GameObject GiftSummary;
    public GameObject GiftOneMore;
    public GameObject GiftReminder;
    public GameObject Store;
    public GameObject Exit;
    public GameObject Pause;
    public GameObject SocialLogin;
    public GameObject ContinueFromHighScore;
    public GameObject RateUs;
    public GameObject HapticScreen;
    public GameObject WatchVideoToContinue;
    public GameObject WatchVideoToAddLives;
    public GameObject Buy3Pack;
    public GameObject BuyDiamondsScreen;

    /// <summary>
    /// Only seven panels count here; Welcome, Pause, HUD, the gift popups and the purchase screens
    /// being open does not make this true.
    /// </summary>
    public bool IsScreenActive
    {
        get { return GameOver.activeSelf || Settings.activeSelf || PinsSelection.activeSelf || Store.activeSelf || Exit.activeSelf || LeaderBoard.activeSelf || GiftSummary.activeSelf; }
    }

    /// <summary>
    /// Turns off every panel except HUD, ContinueFromHighScore and HapticScreen; HUD is hidden only
    /// when i_HideHUD is true, and the other two are left as they are.
    /// </summary>
    public void HideAll(bool i_HideHUD = false)
    {
        Welcome.SetActive(false);
        GameOver.SetActive(false);
        GameOverContinue.SetActive(false);
        Settings.SetActive(false);
        PinsSelection.SetActive(false);
        LeaderBoard.SetActive(false);
        GiftSummary.SetActive(false);
        GiftOneMore.SetActive(false);
        GiftReminder.SetActive(false);
        Store.SetActive(false);
        Exit.SetActive(false);
        Pause.SetActive(false);
        SocialLogin.SetActive(false);
        RateUs.SetActive(false);
        WatchVideoToContinue.SetActive(false);
        WatchVideoToAddLives.SetActive(false);
        Buy3Pack.SetActive(false);
        BuyDiamondsScreen.SetActive(false);

        if (i_HideHUD)
        {
            HUD.SetActive(false);
        }
    }
}

public class GameManager : Singleton<GameManager>
{
    [Tooltip("Show a purple diamond every X strikes (accoridng to the variable set below)")]
    public int PurpleDiamondsCounter = 5;
    public int LivesToAddAfterVideo = 3;

    /// <summary>
    /// Threshold on the best strike count: at or above it, SetInitialRetryAmount grants a single
    /// retry and setStrikeTextParticles picks a random row.
    /// </summary>
    public int HighscoreTo1Retry = 5;
    /// <summary>
    /// MissedPins only tests whether this is above zero, choosing between the continue screen and a
    /// direct game over.
    /// </summary>
    public int NumOfContinuesPerSession = 1;

    /// <summary>
    /// Tries per level below HighscoreTo1Retry, and the number of retry images LevelComplete and
    /// SkipLevel show.
    /// </summary>
    public int RetryAmount = 3;

    /// <summary>
    /// Seconds LevelComplete waits before sliding the next lane in.
    /// </summary>
    public float SwitchLanesDelay = 0.75f;

    [ReadOnly]
    public bool GameStarted = false;
    [ReadOnly]
    public bool IsLevelCompleted = true;

    public LevelManager LevelManager;

    [Header("Current/Next Game")]
    public Game CurrentGame;
    public Game NextGame;

    [ReadOnly, SerializeField]
    private int CurrRetryAmount;

    [Header("Games")]
    public Game GameA;
    public Game GameB;
    /// <summary>
    /// Bonus lane; after any swap NextGame is reset to GameA or GameB, so play always moves on from
    /// it.
    /// </summary>
    public Game GiftGame;

    public InputMode InputMode = InputMode.PowerAndAim;
    public GameInputState CurrentInputState;

    public ParticleSystem GameOverParticles;
    public ParticleSystem GameOverTextParticles;

    [ReadOnly]
    public int PinsDown;

    [ReadOnly]
    public int PinsNumberToHit;

    [ReadOnly]
    public bool IsPinHit;

    /// <summary>
    /// Lets the pin-hit sound play only once until InitGame or OnSceneLoaded re-arms it.
    /// </summary>
    private bool m_MakeHitSound = true;
    /// <summary>
    /// Cleared by LevelComplete and GameOver so late pin contacts cannot count again; InitGame
    /// turns it back on.
    /// </summary>
    private bool m_IsPinsHitEnabled = true;

    [Header("In-Game Gift")]
    public int InGameGiftShowValue = 10;
    public int InGameGiftStep = 10;
    public Text[] GiftTexts;
    public ParticleSystem Confetti;

    [Header("Social")]
    public int TotalGameRoundsForSocialLogin = 5;

    [Header("RateUs")]
    public int TotalGameRoundsForRateUs = 10;

    public static bool s_IsSocialLoginDismissed = false;
    public static bool s_IsRateUsDismissed = false;

    public iOSHapticFeedback.iOSFeedbackType HapticFeedback = iOSHapticFeedback.iOSFeedbackType.ImpactMedium;


    /// <summary>
    /// Set when LevelComplete opens a bonus lane, so that GameOver on that lane completes a level
    /// and moves on instead of showing the gift summary.
    /// </summary>
    private bool m_ForceGiftLevelComplete;

    /// <summary>
    /// Untyped key/value store behind both Remember overloads.
    /// </summary>
    private Dictionary<string, object> m_Memory = new Dictionary<string, object>();

    private int m_LevelsCompleted;

    /// <summary>
    /// Read from remote settings on every access; zero or less turns the game-over ad off.
    /// </summary>
    public int GameOverRoundsInterstitial
    {
        get
        {
            return Singleton<RemoteSettingsManager>.Instance.RemoteGameOverRoundsInterstitial;
        }
    }

    public int GameStrikesInterstitial
    {
        get
        {
            return Singleton<RemoteSettingsManager>.Instance.RemoteGameStrikesInterstitial;
        }
    }

    #region Memory

    /// <summary>
    /// Gets a generic value from the memory dictionary.
    /// </summary>
    public T Remember<T>(string i_Key)
    {
        // A missing key gives default(T); a stored value of another type makes the cast throw
        // InvalidCastException.
        object result;
        if (!m_Memory.TryGetValue(i_Key, out result))
        {
            return default(T);
        }

        return (T) result;
    }

    /// <summary>
    /// Sets a value in the memory dictionary.
    /// </summary>
    public void Remember<T>(string i_Key, T i_Value)
    {
        // Adds the key or overwrites its current value.
        m_Memory[i_Key] = i_Value;
    }

    #endregion
    

    #region Unity Methods

    void Start()
    {
        CurrentGame.SetDiamondRotation(true);
        SetInitialRetryAmount();

        GoogleAnalyticsV4.instance.bundleVersion = Application.version;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Readies the current lane for a fresh scene. Before the tutorial is done it puts the tutorial
    /// level on GameA; otherwise it randomizes CurrentGame using the current strike count. It then
    /// places the ball and logs the start events.
    /// </summary>
    public override void OnSceneLoaded(UnityEngine.SceneManagement.Scene i_Scene, UnityEngine.SceneManagement.LoadSceneMode i_LoadSceneMode)
    {
        base.OnSceneLoaded(i_Scene, i_LoadSceneMode);

        InputMode = Singleton<DataManager>.Instance.InputMode;

        // Kill all tweens
        DOTween.KillAll();
        // Re-armed so the first hit after a load plays its sound.
        m_MakeHitSound = true;

        if (!Singleton<DataManager>.Instance.HasDoneTutorial)
        {
            LevelManager.SetTutorialLevel(GameA);
        }
        else
        {
            LevelManager.Randomize(CurrentGame, Singleton<DataManager>.Instance.CurrentStrikes);
        }

        CurrentGame.SetBall();

        // Game Started In
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "game");
        GoogleAnalyticsV4.instance.LogEvent("GameLoaded", Singleton<DataManager>.Instance.TotalGameRounds.ToString(), "None", 0);  
        AnalyticsEvent.LevelStart(Singleton<DataManager>.Instance.StrikesBest);
    }

    /// <summary>
    /// Stops tweens with these ids without running them to completion (the false argument).
    /// </summary>
    private void killGameOverTweens()
    {
        DOTween.Kill(5, false);
        DOTween.Kill(8, false);
        DOTween.Kill(1000, false);
    }

    /// <summary>
    /// Resets input and the hit flags, stops diamond rotation on both lanes and stops leftover
    /// game-over tweens before the lane sets itself up.
    /// </summary>
    public void InitGame(Game i_Game)
    {
        InputManager.Instance.Init();
        m_MakeHitSound = true;
        m_IsPinsHitEnabled = true;

        NextGame.SetDiamondRotation(false);
        CurrentGame.SetDiamondRotation(false);

        killGameOverTweens();

        i_Game.Init();
    }

    /// <summary>
    /// Adds to the running count rather than setting it: calls with 3 and then 2 leave PinsDown at
    /// 5. The vibration is not gated by m_IsPinsHitEnabled, so it still fires after the level has
    /// ended.
    /// </summary>
    public void SetPinsDown(int i_Value)
	{
		PinsDown += i_Value;
        CheckPinsDown();

        if (Singleton<DataManager>.Instance.IsVibrationEnabled)
        {
            Handheld.Vibrate();
        }
	}	

	/// <summary>
	/// Compares against CurrentGame.PinsNumberToHit, not the PinsNumberToHit field. With a target
	/// of 10, the call that lifts PinsDown to 10 or more completes the level.
	/// </summary>
	public void CheckPinsDown()
	{
		if(!m_IsPinsHitEnabled)
		{
			return;
		}

		if(m_MakeHitSound)
		{
			m_MakeHitSound = false;
			SoundManager.Instance.PlayPinHitSound(CurrentGame.PinsNumberToHit);
		}

		if(PinsDown >= CurrentGame.PinsNumberToHit)
		{
            AllPinsDown();
		}
	}

	/// <summary>
	/// Skipped if hits are disabled or the level is already complete, unless i_ForcePass is true.
	/// If it runs while the GameOver panel is visible, it also gives back a life before hiding
	/// every panel.
	/// </summary>
	public void AllPinsDown(bool i_ForcePass = false)
	{
		if(!m_IsPinsHitEnabled || IsLevelCompleted)
		{
            if(!i_ForcePass)
			    return;
		}

        Singleton<DataManager>.Instance.AddLevels(1);

        if(Singleton<GUIManager>.Instance.Screens.GameOver.activeSelf)
            Singleton<DataManager>.Instance.Lives++;

        Singleton<GUIManager>.Instance.Screens.HideAll();
        Singleton<PinSearcher>.Instance.Clear();

        CurrentGame.BowlingBall.tag = Tags.Untagged;

        LevelComplete();
	}

    /// <summary>
    /// Chooses the texture-sheet row for the strike text. A best score at or above
    /// HighscoreTo1Retry wins first and picks a random row from 0 to 3. Otherwise, with RetryAmount
    /// 3: 2 tries left gives row 6, 1 left gives row 4, and fewer than 4 current strikes gives row
    /// 0.
    /// </summary>
    private void setStrikeTextParticles()
    {
        if(GameOverTextParticles != null)
        {
            // The module is a struct, but setting rowIndex on it still applies to the particle
            // system.
            var main = GameOverTextParticles.textureSheetAnimation;

            if(Singleton<DataManager>.Instance.StrikesBest >= Singleton<GameManager>.Instance.HighscoreTo1Retry)
            {
                main.rowIndex = UnityEngine.Random.Range(0, 4);
            }
            else if(CurrRetryAmount == RetryAmount - 1)
            {
                main.rowIndex = 6;
            }
            else if(CurrRetryAmount == RetryAmount - 2)
            {
                main.rowIndex = 4;
            }
            else if(Singleton<DataManager>.Instance.CurrentStrikes < 4)
            {
                main.rowIndex = 0;
            }
            else
            {
                main.rowIndex = UnityEngine.Random.Range(0, 4);
            }
        }
    }

    /// <summary>
    /// Ends the current level: disables hits, ends the tutorial once two strikes are reached, and
    /// plays the strike effects unless told not to. It then refills retries and schedules either
    /// the bonus lane or the next lane.
    /// </summary>
    public void LevelComplete(bool i_ShowStrikeParticles = true)
    {
        m_IsPinsHitEnabled = false;

        Singleton<TutorialManager>.Instance.LevelComplete();

        // End Tutorial
        if(!Singleton<DataManager>.Instance.HasDoneTutorial && Singleton<DataManager>.Instance.CurrentStrikes >= 2)
        {
            Singleton<DataManager>.Instance.HasDoneTutorial = true;
            Singleton<DataManager>.Instance.StartWithTutorial = false;
            Singleton<TutorialManager>.Instance.HideAll();
        }

        if(i_ShowStrikeParticles)
        {
            // Runs before SetInitialRetryAmount below, so the row reflects the tries left on the
            // level just finished.
            setStrikeTextParticles();
            
            GameOverParticles.Play();
            SoundManager.Instance.PlayWowTauntSound();
        }
            
        Singleton<GUIManager>.Instance.ShowRetryImages(RetryAmount);
        SetInitialRetryAmount();
        IsLevelCompleted = true;

        m_LevelsCompleted++;

        // A bonus lane opens every InGameGiftStep completed levels. With the defaults (show 10,
        // step 10) it opens at levels 10, 20, 30 and so on. Completing a bonus lane also
        // increments m_LevelsCompleted.
        if(m_LevelsCompleted - InGameGiftShowValue == 0)
        {
            InGameGiftShowValue += InGameGiftStep;
            Debug.LogErrorFormat("Showing Gift, next gift on Strikes: {0}", InGameGiftShowValue);
            
            m_ForceGiftLevelComplete = true;
            // The gift lane slides in after the same delay as a normal switch.
            DOVirtual.DelayedCall(SwitchLanesDelay, () => { SwitchLanes(GiftGame); });
            Confetti.Play();
            foreach (var giftText in GiftTexts)
            {
                if(giftText != null)
                {
                    giftText.gameObject.SetActive(true);
                    giftText.text = "It's Bonus Time!";
                }
            }
            SoundManager.Instance.PlayHighScoreSound();
        }
        else
        {
            DOVirtual.DelayedCall(SwitchLanesDelay, () => { SwitchLanes(NextGame); });
        }


        killGameOverTweens();
        IsPinHit = false;

        // With an interval of 5, an ad shows when current strikes reach 5, 10, 15 and so on; zero
        // or less disables it.
        if(GameStrikesInterstitial > 0 && Singleton<DataManager>.Instance.CurrentStrikes % GameStrikesInterstitial == 0)
        {
            Debug.LogError("Showing Game Strikes Ad");
            AdsMediationManager.Instance.ShowInterstitial();
        }
    }

    /// <summary>
    /// Starts a gift round directly: zeroes current diamonds, activates the gift lane and switches
    /// to it at once, without the delay. m_ForceGiftLevelComplete is not set here, so ending this
    /// round shows the gift summary.
    /// </summary>
    public void ShowGift()
    {
        GameStarted = true;
        
        GUIManager.Instance.FlyOutTween();
        GUIManager.Instance.RestartFlyInTween();

        Singleton<DataManager>.Instance.CurrentDiamonds = 0;

        GiftGame.gameObject.SetActive(true);
        SwitchLanes(GiftGame);
        GUIManager.Instance.ShowRetryImages(0);
        Confetti.Play();
        foreach (var giftText in GiftTexts)
        {
            if(giftText != null)
            {
                giftText.gameObject.SetActive(true);
                giftText.text = "It's Gift Time!";
            }
        }
        
        Debug.LogError("ShowGift");
        GoogleAnalyticsV4.instance.LogEvent("Impression", "ShowGift", "None", 0);
    }

    /// <summary>
    /// Tweens the current lane for 1.5 s to a fixed point. When that tween starts, the incoming
    /// lane gets its level, is initialised and slides into the outgoing lane's spot. When it
    /// completes, the outgoing lane is parked at the incoming lane's old spot and the references
    /// swap.
    /// </summary>
    public void SwitchLanes(Game i_NextGame, Action i_Callback = null)
    {
        CurrentGame.BowlingBall.SetIsKinematic(true);
        // Both positions are captured before either tween moves the lanes.
        var posCurrentGame = CurrentGame.transform.position;
        var posNextGame = i_NextGame.transform.position;

        CurrentGame.transform.DOMove(new Vector3(-20.1f, 0f, -17.3f), 1.5f)
        .OnStart(() => {
			if(CurrentGame.PinPool != null)
			{
				CurrentGame.PinPool.HideAll();
			}

            if(!Singleton<DataManager>.Instance.HasDoneTutorial)
            {
                LevelManager.SetTutorialLevel(i_NextGame);
            }
            else
            {
                LevelManager.Randomize(i_NextGame, Singleton<DataManager>.Instance.CurrentStrikes);
            }
            
            // Because InitGame runs here, hits are re-enabled as soon as the slide begins.
            InitGame(i_NextGame);
            i_NextGame.transform.DOMove(posCurrentGame, 1.5f);
            // Input stays paused for the slide and returns to WaitingInput in OnComplete.
            CurrentInputState = GameInputState.Paused;
            
            Singleton<CameraManager>.Instance.SwitchBgColor();
        })
        .OnComplete(()=> {
			Singleton<TrajectoryDesigner>.Instance.IsEnabled = true;

			// Set NextGame's start point
            CurrentGame.transform.position = posNextGame;

            // Swap CurrentGame and NextGame
            var temp = i_NextGame;
            i_NextGame = CurrentGame;
            CurrentGame = temp;

            NextGame = i_NextGame;
            // Example: going from GameA to GiftGame leaves NextGame as GameA. Going from GiftGame
            // back to GameA first sets NextGame to GiftGame, which this line replaces with GameB.
            if (NextGame == GiftGame) NextGame = CurrentGame == GameA ? GameB : GameA;

            CurrentInputState = GameInputState.WaitingInput;
            // The hit count and target are reset only once the new lane is in place.
            PinsDown = 0;
            PinsNumberToHit = CurrentGame.PinsNumberToHit;

            i_Callback.InvokeSafe();
            Singleton<TutorialManager>.Instance.NewLevel();
		});
    }

    #region GameOver

    /// <summary>
    /// Before the tutorial is done, it just reloads the scene. Otherwise it saves, and on a forced
    /// gift lane it completes a level without effects and shows an ad. In the remaining cases it
    /// disables hits and shows GiftSummary or GameOverContinue.
    /// </summary>
    public void GameOver()
    {
        // Tutorial ended, reset to original level
        if(!Singleton<DataManager>.Instance.HasDoneTutorial)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            return;
        }

        Singleton<DataManager>.Instance.Save(false);      // Save the current game before calling gameOver

        if(CurrentGame == GiftGame && m_ForceGiftLevelComplete)
        {
            m_ForceGiftLevelComplete = false;
            LevelComplete(false);
            AdsMediationManager.Instance.ShowInterstitial();
            return;
        }

        m_IsPinsHitEnabled = false;

        CurrentGame.BowlingBall.tag = Tags.Untagged;

        killGameOverTweens();

        if(CurrentGame == GiftGame)
        {
            GUIManager.Instance.ShowScreen(GUIManager.Instance.Screens.GiftSummary);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlayLoseTauntSound();
            GUIManager.Instance.ShowScreen(GUIManager.Instance.Screens.GameOverContinue);
        }
    }

    /// <summary>
    /// Takes a life and starts the lives timer via GameOverLogic before logging. It shows the
    /// game-over ad if the round count divides evenly, then shows the GameOver panel.
    /// </summary>
    public void GameOverNoContinue()
    {
        GameOverLogic();

        // Game Ended In
        string details = string.Format("CurrentGameRounds: {0} (Max: {1})  Pins: {2} (Max: {3})  Diamonds: {4}  CurrentStrikes: {5} (Best: {6}) Videos: {7} Facebook: {8}", Singleton<DataManager>.Instance.CurrentGameRounds, DataManager.Instance.GetInt(eDataTypeInt.TotalGameRounds, 0), DataManager.Instance.CurrentPins, DataManager.Instance.GetInt(eDataTypeInt.Pins, 0), DataManager.Instance.GetInt(eDataTypeInt.Diamonds, 0), Singleton<DataManager>.Instance.CurrentStrikes, DataManager.Instance.GetInt(eDataTypeInt.StrikesBest, 0), Singleton<DataManager>.Instance.TotalVideosWatched, Singleton<DataManager>.Instance.FacebookUserName);
		GoogleAnalyticsV4.instance.LogEvent("GameOver-Details", details, "None", 0);
		GoogleAnalyticsV4.instance.LogEvent("GameOver", "StrikesBest", Singleton<DataManager>.Instance.StrikesBest.ToString(), 0);

        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "game", Singleton<DataManager>.Instance.CurrentStrikes);

        AnalyticsEvent.LevelFail(Singleton<DataManager>.Instance.CurrentStrikes);
        AnalyticsEvent.LevelComplete(Singleton<DataManager>.Instance.StrikesBest);

        Debug.LogErrorFormat("CurrentGameRounds: {0} GameOverRoundsInterstitial: {1}", Singleton<DataManager>.Instance.CurrentGameRounds, GameOverRoundsInterstitial);
        // With an interval of 3, the ad shows after rounds 3, 6, 9 and so on.
        if(GameOverRoundsInterstitial > 0 && Singleton<DataManager>.Instance.CurrentGameRounds % GameOverRoundsInterstitial == 0)
        {
            Debug.LogError("Showing GameOver Ad");
            AdsMediationManager.Instance.ShowInterstitial();
        }

        GUIManager.Instance.ShowScreen(GUIManager.Instance.Screens.GameOver);
    }

    public void GameOverLogic()
    {
        Singleton<DataManager>.Instance.OnGameOver();
        
        Singleton<DataManager>.Instance.Lives--;
        Singleton<LivesTimer>.Instance.StartTimer();
    }

    #endregion

    /// <summary>
    /// Moves straight to the next lane and refills retries. No AddLevels call is made and
    /// m_LevelsCompleted does not change.
    /// </summary>
    public void SkipLevel()
    {
        SwitchLanes(NextGame);
        GUIManager.Instance.ShowRetryImages(RetryAmount);
        SetInitialRetryAmount();
    }

    /// <summary>
    /// Sets up the same lane again without a new level, then counts fallen pins from the pool
    /// rather than from PinsDown. If enough are down, it calls LevelComplete directly, which
    /// bypasses AllPinsDown and its AddLevels call.
    /// </summary>
    public void ContinueGame()
    {
        // Reset some stuff
        InitGame(CurrentGame);

        int pinsDown = 0;
        foreach (Pin pin in CurrentGame.PinPool.Pins)
        {
            if(pin.IsDown)
            {
                pinsDown++;
            }
        }

        if(pinsDown >= CurrentGame.PinsNumberToHit)
        {
            LevelComplete();
        }
    }

    /// <summary>
    /// On the gift lane any miss ends the round. During the tutorial, misses cost nothing.
    /// Otherwise, with 3 retries: the first two misses leave 2 and then 1 and continue; the third
    /// reaches 0 and opens the continue screen, or goes to game over if no continues are
    /// configured.
    /// </summary>
    public void MissedPins()
    {
        if (CurrentGame == GiftGame)
        {
            GameOver();
        }
        else
        {
            if(!Singleton<DataManager>.Instance.HasDoneTutorial)
            {
                Singleton<TutorialManager>.Instance.MissedPins();
                ContinueGame();
                return;
            }

            CurrRetryAmount--;
            if (CurrRetryAmount >= 0)
            {
                GUIManager.Instance.DecreaseRetryImage();
            }

            if (CurrRetryAmount > 0)
            {
                ContinueGame();
            }
            else
            {
                // Show continue if we have continues per game
                if (NumOfContinuesPerSession > 0)
                {
                    GUIManager.Instance.ShowScreen(GUIManager.Instance.Screens.GameOverContinue);
                }
                else
                {
                    GUIManager.Instance.DecreaseRetryImage();
                    GameOverNoContinue();
                }
            }
        }
    }

    /// <summary>
    /// Tweens are killed before reloading the active scene.
    /// </summary>
    public void RestartGame()
    {
        //Kill all DOTweens
        DG.Tweening.DOTween.KillAll();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void SetInputModePowerAndAim()
    {
        // The chained assignment stores the mode in DataManager, which OnSceneLoaded reads back,
        // and sets the field to the same value.
        InputMode = Singleton<DataManager>.Instance.InputMode = InputMode.PowerAndAim;
    }

    public void SetInputModeDraw()
    {
        InputMode = Singleton<DataManager>.Instance.InputMode = InputMode.Draw;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Once the best strike count reaches HighscoreTo1Retry, every level allows a single retry from
    /// then on. This runs at start, after each completed level and after a skipped one.
    /// </summary>
    private void SetInitialRetryAmount()
    {
        // A best score of at least HighscoreTo1Retry gets 1 retry per level
        if (Singleton<DataManager>.Instance.StrikesBest >= HighscoreTo1Retry)
        {
            // With HighscoreTo1Retry at 5, a best of 4 keeps RetryAmount tries and a best of 5
            // gives one.
            CurrRetryAmount = 1;
        }
        else
        {
            CurrRetryAmount = RetryAmount;
        }
    }

    #endregion
}
