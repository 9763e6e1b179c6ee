/*
 * Tests of settings and side features through the Player harness: sound and music switches and
 * focus muting, vibration and haptics, the rate-us offer, the back key, social page links,
 * recovery from a broken save file, analytics events, and layout by screen size and platform.
 * Several tests relaunch or restart the game to check that a choice was saved and applied at
 * start. The service classes expose Sent lists, and output lines such as "[OpenURL]", "[Sound]" or
 * "[Quit]", which the assertions read.
 */
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SoundSettingsAreSavedAppliedAtStartAndMutedWhileFocusIsLost()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            // Music is muted first, then sound. The click on the sound button itself plays no
            // click sound because sound effects are already muted.
            player.Do("click SettingsButton", "click MusicOnButton");
            Assert.DoesNotContain("[Sound] Click", player.Do("click SoundOnButton"));
            Assert.True(DataManager.Instance.IsMusicMuted);
            Assert.True(DataManager.Instance.IsSFXMuted);

            // Launch starts the game again, and the music source comes up muted from the saved
            // setting.
            player.Launch();
            Assert.True(SoundManager.Instance.MusicSource.mute);
            player.Do("click SettingsButton");
            // With sound on again, the button click is heard.
            Assert.Contains("[Sound] Click", player.Do("click SoundOffButton", "click MusicOffButton"));

            // Losing focus mutes both sources without touching the saved settings, and regaining
            // focus unmutes them.
            player.Do("focus false");
            Assert.True(SoundManager.Instance.MusicSource.mute && SoundManager.Instance.SFXUIAudioSource.mute);
            Assert.False(DataManager.Instance.IsMusicMuted);
            player.Do("focus true");
            Assert.False(SoundManager.Instance.MusicSource.mute || SoundManager.Instance.SFXUIAudioSource.mute);
        }
    }

    [Fact]
    public void VibrationMakesFallingPinsVibrateAndHapticsTrigger()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            // Vibration is off by default, so falling pins print nothing.
            Assert.False(DataManager.Instance.IsVibrationEnabled);
            player.ThrowStraight();
            Assert.DoesNotContain("[Vibrate]", player.Do("wait 3"));

            // Restarting, waiting a second and using the settings switch turns vibration on, and
            // the same throw then vibrates.
            player.Do("click RestartButton", "wait 1", "click SettingsButton", "click VibrationOffButton", "click SettingsCloseButton");
            Assert.True(DataManager.Instance.IsVibrationEnabled);
            player.ThrowStraight();
            Assert.Contains("[Vibrate]", player.Do("wait 3"));

            player.Do("click RestartButton", "wait 1", "click SettingsButton");
            // Five clicks on the haptic button don't open the haptic screen, and the sixth does.
            for (int i = 0; i < 5; i++)
            {
                player.Do("click ShowHapticButton");
            }
            Assert.DoesNotContain("HapticScreen", player.Show());
            player.Do("click ShowHapticButton");
            Assert.Contains("HapticScreen", player.Show());
            // Choosing heavy plays that haptic and stores it as the game's feedback type.
            Assert.Contains("[Haptic] ImpactHeavy", player.Do("click HapticHeavyButton"));
            Assert.Equal(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy, GameManager.Instance.HapticFeedback);
        }
    }

    [Fact]
    public void RateUsIsOfferedOnceASessionAndYesOrNoEndIt()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            // Rounds one past the rate-us threshold. The first restart shows the social login
            // offer, and the second shows rate us.
            DataManager.Instance.CurrentGameRounds = GameManager.Instance.TotalGameRoundsForRateUs + 1;
            player.Restart();
            Assert.Contains("SocialLogin", player.Show());
            player.Restart();
            Assert.Contains("RateUs", player.Show());
            // "Later" logs the choice and sets neither the rated flag nor the forbidden flag.
            Assert.Contains("RateUs-Later", player.Do("click RateLaterButton"));
            Assert.False(DataManager.Instance.IsRated || DataManager.Instance.IsShowRateForbidden);

            // The static dismissal flag stops a second offer in the same session, so the test
            // clears it before each new offer.
            GameManager.s_IsRateUsDismissed = false;
            player.Restart();
            // Without a platform setting, Yes opens the Android store address and marks the game
            // rated.
            Assert.Contains("[OpenURL] " + GameScene.k_AndroidRateUsUrl, player.Do("click RateYesButton"));
            Assert.True(DataManager.Instance.IsRated);

            DataManager.Instance.IsRated = false;
            GameManager.s_IsRateUsDismissed = false;
            player.Restart();
            // "No" forbids the offer, so even with the dismissal flag cleared the next restart
            // shows no rate-us.
            player.Do("click RateNoButton", "wait 1");
            Assert.True(DataManager.Instance.IsShowRateForbidden);
            GameManager.s_IsRateUsDismissed = false;
            player.Restart();
            Assert.DoesNotContain("RateUs", player.Show());
        }
    }

    [Fact]
    public void BackKeyClosesAScreenPausesAThrowOrAsksToExit()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            // Escape on the settings screen closes it and leaves HUD and Welcome.
            player.Do("click SettingsButton", "key Escape");
            Assert.Contains("Screens: HUD, Welcome\n", player.Show());

            player.ThrowStraight();
            // Escape during a throw pauses. Leaving to the welcome screen from the pause goes
            // through the game over screen.
            player.Do("key Escape");
            Assert.Contains("Pause", player.Show());
            player.Do("click LeaveToWelcomeButton");
            Assert.Contains("Screens: HUD, GameOver", player.Show());

            // Escape on the bare welcome screen asks to exit, and the exit button quits.
            player.Do("click GameOverRestartButton", "wait 1", "click SettingsButton", "click SettingsCloseButton", "key Escape");
            Assert.Contains("Exit", player.Show());
            Assert.Contains("[Quit]", player.Do("click ExitButton"));
        }
    }

    [Fact]
    public void LeavingToTheTutorialRestartsWithIt()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            player.ThrowStraight();
            // Leaving to the tutorial from the pause clears the tutorial flag, and the game
            // restarts with only the HUD and the first hint.
            player.Do("key Escape", "click LeaveToTutorialButton", "wait 1");
            Assert.False(DataManager.Instance.HasDoneTutorial);
            string screen = player.Show();
            Assert.Contains("Screens: HUD\n", screen);
            Assert.Contains("Text StrikesValue: 1. Drag to Aim", screen);
        }
    }

    [Fact]
    public void SocialPagesOpenTheirAddressesAndLogTheirImpressions()
    {
        using (Player player = new Player())
        {
            player.Do("click SettingsButton");
            // Each button opens its page address, and the Facebook click also logs an impression.
            string printed = player.Do("click FacebookPageButton", "click InstagramPageButton", "click TwitterPageButton", "click WebsiteButton");
            Assert.Contains("[OpenURL] https://www.facebook.com/peltenix", printed);
            Assert.Contains("[OpenURL] https://www.instagram.com/peltenixstudio/", printed);
            Assert.Contains("[OpenURL] https://twitter.com/peltenixstudios", printed);
            Assert.Contains("[OpenURL] http://peltenix.example", printed);
            Assert.Contains("Impression | FacebookPage-Clicked", printed);
        }
    }

    [Fact]
    public void ASaveErrorDeletesAllAndRecreatesTheDataOnce()
    {
        using (Player player = new Player())
        {
            DataManager data = DataManager.Instance;
            // Two saved values that must be gone once the data is recreated.
            data.SaveUnique("CurrBallSelectedFireBall");
            data.SetAvatarUnlock("Avatar-3", true);
            string file = Path.Combine(Application.persistentDataPath, ES3.k_FileName);
            // Writing text that is not JSON over the save file makes the next save throw.
            File.WriteAllText(file, "not json");

            // Call returns what the action printed. The failed save is logged and reported as an
            // exception, the saved data is recreated with defaults, and the new diamond count of
            // 10 still ends up stored.
            string printed = player.Call(() => data.SaveInt(eDataTypeInt.Diamonds, 10));
            Assert.Contains("DataManager-SaveInt - Error", printed);
            Assert.Contains("Exception | DataManager-SaveInt", printed);
            Assert.False(data.LoadUnique("CurrBallSelectedFireBall"));
            Assert.Equal(data.InitialLives, data.Lives);
            Assert.Equal(10, data.Diamonds);

            // Breaking the file a second time is not repaired by the save that follows, so reading
            // Lives afterwards logs that the data can't be read.
            File.WriteAllText(file, "not json");
            data.SaveInt(eDataTypeInt.Diamonds, 11);
            Assert.Contains("Can't get Lives data", player.Call(() => data.GetInt(eDataTypeInt.Lives, 0)));
        }
    }

    [Fact]
    public void AnalyticsEventsReachAllThreeServices()
    {
        using (Player player = new Player())
        {
            // One game over without a continue sends a details event, a progression completion and
            // a level fail, one to each service's Sent list.
            GameManager.Instance.GameOverNoContinue();
            Assert.Contains(GoogleAnalyticsV4.Sent, e => e.StartsWith("GameOver-Details | CurrentGameRounds: 1"));
            Assert.Contains("Progression Complete game 0", GameAnalytics.Sent);
            Assert.Contains("LevelFail 0", AnalyticsEvent.Sent);
        }
    }

    [Fact]
    public void LayoutFollowsTheAspectRatioAndPlatform()
    {
        // The constructor takes pairs of setting names and values. A 1440x1920 screen puts the
        // title at height 640, scales the bottom to 1.1, and shows the Android-only items.
        using (Player player = new Player("BOWLING_SCREEN", "1440x1920"))
        {
            Assert.Equal(640f, Player.Find("Title").GetComponent<RectTransform>().anchoredPosition.y, 3);
            Assert.Equal(1.1f, Player.Find("Bottom").transform.localScale.x, 3);
            Assert.True(Player.Find("AndroidOnly").activeSelf);
            Assert.False(Player.Find("IOSOnly").activeSelf);

            // Rate us grows in: it is between 0.8 and 0.9 scale at first and full size after half
            // a second. Close shrinks it and then hides it.
            GUIManager.Instance.ShowRateUs();
            Transform rateUs = Player.Find("RateUs").transform;
            Assert.InRange(rateUs.localScale.x, 0.8f, 0.9f);
            player.Do("wait 0.5");
            Assert.Equal(1f, rateUs.localScale.x, 2);
            rateUs.GetComponent<TweenGrowShrink>().Close();
            player.Do("wait 0.5");
            Assert.False(rateUs.gameObject.activeSelf);
        }

        // On the iPhone platform the visibility flips, and Yes opens the iOS store address.
        using (Player player = new Player("BOWLING_PLATFORM", "iPhone"))
        {
            Assert.True(Player.Find("IOSOnly").activeSelf);
            Assert.False(Player.Find("AndroidOnly").activeSelf);
            GUIManager.Instance.ShowRateUs();
            Assert.Contains("[OpenURL] " + GameScene.k_IOSRateUsUrl, player.Do("click RateYesButton"));
        }
    }
}
