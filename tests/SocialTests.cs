/*
 * Tests of sign-in, leaderboard, invites and avatars, with the signed-in user taken from the
 * BOWLING_SOCIAL_USER setting. Changing that setting through the environment during a test changes
 * who the next sign-in returns, and an empty value makes the sign-in fail. Tests relaunch to check
 * that a sign-in or a choice comes back at start.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
    /// <summary>
    /// Reads leaderboard row i_Index as rank, name and best strikes joined by single spaces.
    /// </summary>
    private static string row(int i_Index)
    {
        Transform row = Player.Find("Row-" + i_Index).transform;
        return row.Find("Rank").GetComponent<Text>().text + " " + row.Find("Name").GetComponent<Text>().text + " " + row.Find("StrikesBest").GetComponent<Text>().text;
    }

    [Fact]
    public void FacebookSignInBringsTheCloudBestAndRankAndSignsInAgainAtStart()
    {
        using (Player player = new Player("BOWLING_SOCIAL_USER", "Maya"))
        {
            player.SkipTutorial();
            // Rounds one past the social login threshold make the next restart offer sign-in.
            DataManager.Instance.CurrentGameRounds = GameManager.Instance.TotalGameRoundsForSocialLogin + 1;
            player.Restart();
            Assert.Contains("SocialLogin", player.Show());

            // Signing in brings this user's cloud best of 42 over the local 0, and rank 1 shows on
            // the HUD.
            player.Do("click FacebookLoginButton", "wait 0.1");
            Assert.Equal("Maya", DataManager.Instance.FacebookUserName);
            Assert.Equal(42, DataManager.Instance.StrikesBest);
            Assert.Contains("Text RankValue: #1", player.Show());

            // Adding 50 levels and setting the high score uploads the new best of 50.
            Assert.Contains("Finished updating user StrikesBest: 50", player.Call(() =>
            {
                DataManager.Instance.AddLevels(50);
                DataManager.Instance.TrySetStrikesHighScore();
            }));

            // After a relaunch both sign-ins are restored, and logging out ends both. Signed out,
            // the leaderboard stays on its loading text.
            player.Launch();
            Assert.True(LoginHandler.IsPlayFabAuthenticated());
            Assert.True(FB.IsLoggedIn);
            player.Do("click SocialLoginUIButton", "click LogOutButton");
            Assert.False(LoginHandler.IsPlayFabAuthenticated());
            Assert.False(FB.IsLoggedIn);
            player.Restart();
            player.Do("click LeaderboardButton", "wait 0.5");
            Assert.Contains("Text LeaderboardLoading: Loading...", player.Show());
        }
    }

    [Fact]
    public void GooglePlaySignInUploadsTheLocalBestWhenTheCloudHasNone()
    {
        using (Player player = new Player("BOWLING_SOCIAL_USER", "Zed"))
        {
            player.SkipTutorial();
            // The cloud has no best for this user, so the local 7 is uploaded, giving rank 9.
            DataManager.Instance.StrikesBest = 7;
            player.Do("click SocialLoginUIButton", "click GooglePlayLoginButton", "wait 3.5");
            Assert.Equal("Zed", DataManager.Instance.GooglePlayUserName);
            // This sign-in turns on auto login, so a relaunch signs in again.
            Assert.True(DataManager.Instance.IsSocialAutoLogin);
            Assert.Equal(9, DataManager.Instance.PlayerRank);

            player.Launch();
            Assert.True(LoginHandler.IsPlayFabAuthenticated());
        }
    }

    [Fact]
    public void GameCenterSignsInAtStartOnIPhoneAndACancelledSignInFails()
    {
        using (Player player = new Player("BOWLING_PLATFORM", "iPhone", "BOWLING_SOCIAL_USER", "Noam"))
        {
            // With auto login on, launching on iPhone signs in through Game Center and loads the
            // cloud best of 35.
            DataManager.Instance.IsSocialAutoLogin = true;
            player.Launch();
            Assert.Equal("Noam", DataManager.Instance.GameCenterUserName);
            Assert.Equal(35, DataManager.Instance.StrikesBest);

            LoginHandler.LogOut();
            // With an empty user the sign-in is cancelled. The failure is logged and nothing is
            // authenticated.
            System.Environment.SetEnvironmentVariable("BOWLING_SOCIAL_USER", "");
            string printed = player.Do("click SocialLoginUIButton", "click FacebookLoginButton");
            Assert.Contains("Social-Facebook-LoginFailed", printed);
            Assert.False(LoginHandler.IsPlayFabAuthenticated());
        }
    }

    [Fact]
    public void LeaderboardShowsTopSixOrTopThreeAndThePlayersAround()
    {
        using (Player player = new Player("BOWLING_SOCIAL_USER", "Maya"))
        {
            player.SkipTutorial();
            // Signed out, the leaderboard shows only its loading text.
            player.Do("click LeaderboardButton");
            Assert.Contains("Text LeaderboardLoading: Loading...", player.Show());

            player.Do("click LeaderboardCloseButton", "click SocialLoginUIButton", "click FacebookLoginButton", "click LeaderboardButton", "wait 0.5");
            // A player inside the top six sees the top six with their own row outlined. Profile
            // images show on the rows.
            Assert.Equal(new[] { "1 Maya 42", "2 Noam 35", "3 העונ 30", "4 Lior 28", "5 Dana 21", "6 Omer 17" }, Enumerable.Range(1, 6).Select(row));
            Assert.True(Player.Find("Row-1").GetComponent<Outline>().enabled);
            Assert.False(Player.Find("Row-2").GetComponent<Outline>().enabled);
            Assert.True(Player.Find("Row-5").transform.Find("ProfileImage").gameObject.activeSelf);

            LoginHandler.LogOut();
            // A new user with a best of 0 ranks 10th and sees the top three, then ranks 8 to 10
            // ending with their own row.
            DataManager.Instance.StrikesBest = 0;
            System.Environment.SetEnvironmentVariable("BOWLING_SOCIAL_USER", "Amit");
            player.Launch();
            player.Do("click SocialLoginUIButton", "click FacebookLoginButton", "click LeaderboardButton", "wait 0.5");
            Assert.Equal(new[] { "1 Maya 42", "2 Noam 35", "3 העונ 30", "8 Yael 8", "9 Tom 5", "10 Amit 3" }, Enumerable.Range(1, 6).Select(row));
        }
    }

    [Fact]
    public void InviteSendsTheChallengeOnlyWhenSignedInToFacebook()
    {
        using (Player player = new Player("BOWLING_SOCIAL_USER", "Maya", "BOWLING_FB_INVITES", "Dana,Omer"))
        {
            player.SkipTutorial();
            player.Do("click LeaderboardButton");
            // Before Facebook sign-in the invite button cannot be clicked.
            Assert.Contains("InviteButton is not interactable", player.Do("click InviteButton"));

            player.Do("click LeaderboardCloseButton", "click SocialLoginUIButton", "click FacebookLoginButton", "click LeaderboardButton");
            // The invite carries the player's best and goes to the friends listed in
            // BOWLING_FB_INVITES.
            string printed = player.Do("click InviteButton");
            Assert.Contains("My Best Strikes are 42 points! Can you beat it?", printed);
            Assert.Contains("Sent Invite to 2: Dana,Omer", printed);

            // With no list, the request callback throws. This is logged as an exception, and no
            // invite event is sent.
            System.Environment.SetEnvironmentVariable("BOWLING_FB_INVITES", null);
            printed = player.Do("click InviteButton");
            Assert.DoesNotContain("Social-Facebook-Invite", printed);
            Assert.Contains("Exception | SocialManager-appRequestCallback", printed);
        }
    }

    [Fact]
    public void AvatarsUnlockWithAVideoAndTheChosenOneComesBackAtStart()
    {
        using (Player player = new Player("BOWLING_SOCIAL_USER", "Zed"))
        {
            player.SkipTutorial();
            // The hand hint shows while no avatar has been chosen.
            Assert.True(Player.Find("AvatarsHand").activeSelf);
            player.Do("click AvatarsButton");
            // Avatars can't be clicked before sign-in.
            Assert.Contains("AvatarButton-2 is not interactable", player.Do("click AvatarButton-2"));

            player.Do("click AvatarsCloseButton", "click SocialLoginUIButton", "click GooglePlayLoginButton", "click SocialLoginCloseButton", "click AvatarsButton");
            // After sign-in, the first click unlocks the avatar with a rewarded video and the
            // second selects it, saving its name.
            Assert.Contains("Avatar Rewarded", player.Do("click AvatarButton-2"));
            Assert.True(DataManager.Instance.IsAvatarUnlocked("Avatar-2"));
            player.Do("click AvatarButton-2");
            Assert.Equal("Avatar-2", DataManager.Instance.GetString(eDataTypeString.AvatarName));

            // A relaunch restores the chosen sprite and hides the hint.
            player.Launch();
            Assert.Equal("Avatar-2", Player.Find("ProfileImage").GetComponent<Image>().sprite.name);
            Assert.False(Player.Find("AvatarsHand").activeSelf);
        }
    }
}
