/*
 * End-to-end tests of the ad, purchase and remote-settings behaviour. Each test starts a Player,
 * some with a JSON value in the BOWLING_REMOTE_SETTINGS setting. The test then drives the game
 * with timed waits, throws and button clicks, and checks the text each Do call returns together
 * with the state of the ad and data managers. Timings such as "wait 3" come right after a throw,
 * because the ad lines expected here appear in the text of that following wait.
 */
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class AdsTests
{
    [Fact]
    public void BannerAndInterstitialsFollowRemoteSettingsAndNoAds()
    {
        // Both interstitial counters at 1 mean a single strike, and a single lost game, should
        // each bring an interstitial.
        string on = "{ \"IsBannerEnabled\": true, \"IsInterstitialEnabled\": true, \"GameOverRoundsInterstitial\": 1, \"GameStrikesInterstitial\": 1 }";
        using (Player player = new Player("BOWLING_REMOTE_SETTINGS", on))
        {
            player.SkipTutorial();
            // The banner is expected within 3.2 seconds after the tutorial is skipped.
            Assert.Contains("[Ads] Heyzap banner at the bottom", player.Do("wait 3.2"));
            Assert.True(AdsMediationManager.Instance.IsBannerVisible);

            player.ThrowStraight();
            Assert.Contains("[Ads] Heyzap shows interstitial", player.Do("wait 3"));

            player.Do("wait 3");
            // Three wide throws use up the round's retries, which leads to the game-over
            // interstitial in the text of the longer wait below.
            for (int i = 0; i < 3; i++)
            {
                player.ThrowWide();
                player.Do("wait 5");
            }
            string printed = player.Do("wait 6");
            Assert.Contains("Showing GameOver Ad", printed);
            Assert.Contains("[Ads] Heyzap shows interstitial", printed);
            Assert.Contains("Ads-HeyZap: Shown Interstitial from network", printed);

            player.Launch();
            player.Do("wait 3.2");
            // The purchase is set to succeed before the No Ads button is clicked, so the click
            // completes the purchase and the banner must be gone at once.
            IAPButton.AnswerPaid(true);
            player.Do("click NoAdsButton");
            Assert.False(AdsMediationManager.Instance.IsBannerVisible);

            player.Launch();
            player.ThrowStraight();
            // After No Ads, the strike counter still fires and logs "Showing Game Strikes Ad", but
            // neither an interstitial nor a banner is shown.
            printed = player.Do("wait 3");
            Assert.Contains("Showing Game Strikes Ad", printed);
            Assert.DoesNotContain("[Ads] Heyzap shows interstitial", printed);
            Assert.DoesNotContain("[Ads] Heyzap banner at the bottom", printed);
        }
    }

    [Fact]
    public void WithoutBannerTheFlyInMovesDownAndNoInterstitialShows()
    {
        // Banner and interstitials are both off, and GameOverRoundsInterstitial is 0, so the lost
        // game below must end on the GameOver screen with no ad.
        string off = "{ \"IsBannerEnabled\": false, \"IsInterstitialEnabled\": false, \"GameStrikesInterstitial\": 1, \"GameOverRoundsInterstitial\": 0 }";
        using (Player player = new Player("BOWLING_REMOTE_SETTINGS", off))
        {
            player.SkipTutorial();
            string printed = player.Do("wait 3.2");
            Assert.DoesNotContain("banner", printed);

            player.ThrowStraight();
            // Without a banner, the fly-in is expected at an anchored y of -900 right after the
            // throw.
            Assert.Equal(-900f, Player.Find("FlyIn").GetComponent<RectTransform>().anchoredPosition.y);
            printed = player.Do("wait 3");
            Assert.Contains("Interstitial is disabled by RemoteSettings", printed);
            Assert.DoesNotContain("[Ads] Heyzap shows interstitial", printed);

            player.Do("wait 3");
            for (int i = 0; i < 3; i++)
            {
                player.ThrowWide();
                player.Do("wait 5");
            }
            player.Do("wait 7");
            Assert.Contains("Screens: HUD, GameOver\n", player.Show());
        }
    }

    [Fact]
    public void RewardVideosComeFromHeyzapThenUnityAdsThenNoFill()
    {
        using (Player player = new Player())
        {
            player.Do("wait 0.1");
            // The first rewarded video comes from Heyzap and the second from Unity Ads; each adds
            // a life, taking lives to 8 and then 9. Music must not stay muted after the video.
            Assert.Contains("[Ads] Heyzap shows rewarded video", player.Do("click AddLivesButton", "click AddLivesVideoButton"));
            Assert.Equal(8, DataManager.Instance.Lives);
            Assert.False(DataManager.Instance.IsMusicMuted || SoundManager.Instance.MusicSource.mute);
            Assert.Contains("[Ads] Unity Ads shows rewardedVideo", player.Do("click AddLivesButton", "click AddLivesVideoButton"));
            Assert.Equal(9, DataManager.Instance.Lives);

            // With Unity Ads reporting no fill, the no-fill message is expected and lives stay at
            // the value just set.
            Advertisement.HasFill = false;
            DataManager.Instance.Lives = 1;
            Assert.Contains("HeyZap + UnityAds return with no-fill", player.Do("click AddLivesButton", "click AddLivesVideoButton"));
            Assert.Equal(1, DataManager.Instance.Lives);

            player.Launch();
            // A Heyzap video that is not completed must give no life, so lives stay at 1.
            HZIncentivizedAd.CompletesVideos = false;
            player.Do("click AddLivesButton", "click AddLivesVideoButton");
            Assert.Equal(1, DataManager.Instance.Lives);

            // Four presses of the test-suite button open nothing, and the fifth opens the Heyzap
            // mediation test suite.
            string printed = player.Do("click AdsTestSuiteButton", "click AdsTestSuiteButton", "click AdsTestSuiteButton", "click AdsTestSuiteButton");
            Assert.DoesNotContain("test suite", printed);
            Assert.Contains("[Ads] Heyzap mediation test suite", player.Do("click AdsTestSuiteButton"));
        }
    }

    [Fact]
    public void RemoteSettingsFallBackToDefaultsAndTheKillSwitchQuits()
    {
        // Only GameStrikesInterstitial is given, so every other remote setting falls back to its
        // default. With a stored best of 3 and 30 diamonds, the continue price is expected to be
        // 16.
        using (Player player = new Player("BOWLING_REMOTE_SETTINGS", "{ \"GameStrikesInterstitial\": 4 }"))
        {
            player.SkipTutorial();
            DataManager.Instance.StrikesBest = 3;
            DataManager.Instance.Diamonds = 30;
            player.Launch();
            player.Do("wait 2.2");
            Assert.Contains("Text HighScoreDiamondsPrice: 16", player.Show());
            player.Do("click YesDiamondsButton", "wait 2");
            player.ThrowStraight();
            Assert.Contains("Showing Game Strikes Ad", player.Do("wait 3"));
            Assert.False(player.Host.IsQuitting);
        }

        using (Player player = new Player("BOWLING_REMOTE_SETTINGS", "{ \"IsKill\": true }"))
        {
            // With IsKill set, no quit happens by 1.9 seconds, but "[Quit]" is printed by 2.1
            // seconds.
            player.Do("wait 1.9");
            Assert.False(player.Host.IsQuitting);
            Assert.Contains("[Quit]", player.Do("wait 0.2"));

            // The flag that Application.Quit set is cleared before the app loses and regains
            // focus, so the run goes on from no pending quit.
            Application.QuitRequested = false;
            player.Do("focus false", "focus true", "wait 2.1");
            Assert.True(player.Host.IsQuitting);
        }
    }

    [Fact]
    public void DiamondsCheatGivesDiamondsTimeAndLivesOnlyWhenSwitchedOn()
    {
        using (Player player = new Player("BOWLING_REMOTE_SETTINGS", "{ \"DiamondsCheat\": true }"))
        {
            player.Do("wait 0.1");
            System.DateTime gift = GUIManager.Instance.Gift.GiftTime;
            // Ten presses of the cheat button give nothing, and the eleventh gives 500 diamonds.
            // It also moves the gift time about 60 minutes earlier and leaves 3 lives.
            for (int i = 0; i < 10; i++)
            {
                player.Do("click DiamondsCheatButton");
            }
            Assert.Equal(0, DataManager.Instance.Diamonds);
            player.Do("click DiamondsCheatButton");
            Assert.Equal(500, DataManager.Instance.Diamonds);
            Assert.Equal(3, DataManager.Instance.Lives);
            Assert.InRange((gift - GUIManager.Instance.Gift.GiftTime).TotalMinutes, 59.9, 60.1);
        }

        using (Player player = new Player("BOWLING_REMOTE_SETTINGS", "{ \"DiamondsCheat\": false }"))
        {
            player.Do("wait 0.1");
            // With the cheat off, even eleven presses leave diamonds at 0 and lives at their
            // starting 5.
            for (int i = 0; i < 11; i++)
            {
                player.Do("click DiamondsCheatButton");
            }
            Assert.Equal(0, DataManager.Instance.Diamonds);
            Assert.Equal(5, DataManager.Instance.Lives);
        }
    }
}
