/*
 * Wraps PlayFab sign-in through Facebook, Game Center or Google Play, reading and writing one
 * leaderboard statistic, and the Facebook graph call for a profile picture. Each call is
 * asynchronous: a lambda receives the result, reshapes it and hands it to the caller's callback.
 * Game Center and Google Play sign-ins chain a second call that stores the platform user name as
 * the display name, so success is reported only after both calls succeed. Sign-in and picture
 * methods are static, while the leaderboard methods need an instance.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using GooglePlayGames;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The game's calls to PlayFab and to Facebook's graph. Every failure is logged and, where a fail
/// callback is given, reported to it.
/// </summary>
public class PlayFabHelper
{
    /// <summary>
    /// linkedId returns this when an entry has no linked account for the asked provider, so a
    /// LeaderBoardItem id field holds "None" rather than null.
    /// </summary>
    private const string k_None = "None";

    #region Login

    public static void LoginToPlayFabFacebook(string i_AccessToken, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        // CreateAccount makes PlayFab open a new account for an unknown token instead of failing;
        // GetPlayerProfile asks for the profile in the login payload, which is where the success
        // lambda reads the display name.
        PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest
        {
            AccessToken = i_AccessToken,
            CreateAccount = true,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams { GetPlayerProfile = true }
        },
        i_Result => i_SuccessCallback.InvokeSafe(i_Result.InfoResultPayload.PlayerProfile.DisplayName),
        i_Error => onLoginError(i_Error, i_FailCallback));
    }

    public static void LoginToPlayFabGameCenter(ILocalUser i_LocalUser, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        // The Game Center player id is the sign-in key; on success setDisplayName runs next, and a
        // failure of either call ends in onLoginError.
        PlayFabClientAPI.LoginWithGameCenter(new LoginWithGameCenterRequest
        {
            PlayerId = i_LocalUser.id,
            CreateAccount = true
        },
        i_Result => setDisplayName(i_LocalUser.userName, i_SuccessCallback, i_FailCallback),
        i_Error => onLoginError(i_Error, i_FailCallback));
    }

    public static void LoginToPlayFabGooglePlay(ILocalUser i_LocalUser, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        // The server auth code is read from the Play Games plugin when this runs, while the name
        // stored afterwards comes from i_LocalUser.
        PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest
        {
            ServerAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode(),
            CreateAccount = true
        },
        i_Result => setDisplayName(i_LocalUser.userName, i_SuccessCallback, i_FailCallback),
        i_Error => onLoginError(i_Error, i_FailCallback));
    }

    /// <summary>
    /// The leaderboard shows the platform's user name, so it is stored as the display name.
    /// </summary>
    private static void setDisplayName(string i_UserName, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        // Success passes on the name as PlayFab returns it in the result.
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = i_UserName },
            i_Result => i_SuccessCallback.InvokeSafe(i_Result.DisplayName),
            i_Error => onLoginError(i_Error, i_FailCallback));
    }

    private static void onLoginError(PlayFabError i_Error, Action i_FailCallback)
    {
        // SetColor wraps the message in a rich-text color tag, so it shows cyan in the Unity
        // console.
        Debug.LogError(string.Format("PlayFab login failed: {0}", i_Error.GenerateErrorReport()).SetColor(Color.cyan));
        // InvokeSafe skips a null fail callback, so callers may pass null.
        i_FailCallback.InvokeSafe();
    }

    private static void onError(PlayFabError i_Error)
    {
        // Leaderboard failures end here: the caller's callback is never called, so a caller
        // waiting for a result gets no answer.
        Debug.LogError(string.Format("PlayFab call failed: {0}", i_Error.GenerateErrorReport()));
    }

    #endregion

    #region Facebook

    public static void GetFacebookProfileImage(string i_UserId, Action<Texture2D> i_Callback)
    {
        // The graph path asks for a 128 by 128 square picture; on error only a log line is written
        // and i_Callback is not called.
        FB.API(string.Format("/{0}/picture?type=square&width=128&height=128", i_UserId), HttpMethod.GET, i_Result =>
        {
            if (!string.IsNullOrEmpty(i_Result.Error))
            {
                Debug.LogError(string.Format("Facebook picture of {0} failed: {1}", i_UserId, i_Result.Error));
                return;
            }

            i_Callback.InvokeSafe(i_Result.Texture);
        });
    }

    #endregion

    #region Leaderboard

    /// <summary>
    /// Calls back with the player's name, rank (1 is the best) and statistic value.
    /// </summary>
    public void GetLeaderboardPlayerPosition(string i_StatisticName, Action<string, int, int> i_Callback)
    {
        // With MaxResultsCount 1 the list holds the player's own entry; Position counts from 0, so
        // Position 4 is reported as rank 5.
        PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest { StatisticName = i_StatisticName, MaxResultsCount = 1 }, i_Result =>
        {
            PlayerLeaderboardEntry entry = i_Result.Leaderboard[0];
            i_Callback(entry.DisplayName, entry.Position + 1, entry.StatValue);
        }, onError);
    }

    public void UpdatePlayerStatistics(string i_StatisticName, int i_Value, Action<UpdatePlayerStatisticsResult> i_Callback)
    {
        // One statistic is sent per call, and the update result goes to i_Callback through
        // InvokeSafe.
        PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate> { new StatisticUpdate { StatisticName = i_StatisticName, Value = i_Value } }
        }, i_Callback.InvokeSafe, onError);
    }

    public void GetLeaderboardTopN(string i_StatisticName, int i_Count, Action<List<LeaderBoardItem>> i_Callback)
    {
        // StartPosition 0 makes this the top i_Count entries of the board.
        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest { StatisticName = i_StatisticName, StartPosition = 0, MaxResultsCount = i_Count },
            i_Result => i_Callback(toItems(i_Result.Leaderboard)), onError);
    }

    public void GetLeaderboardAroundPlayerN(string i_StatisticName, int i_Count, Action<List<LeaderBoardItem>> i_Callback)
    {
        PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest { StatisticName = i_StatisticName, MaxResultsCount = i_Count },
            i_Result => i_Callback(toItems(i_Result.Leaderboard)), onError);
    }

    /// <summary>
    /// Builds one item per entry in the order PlayFab returned them, each rank again Position plus
    /// 1.
    /// </summary>
    private static List<LeaderBoardItem> toItems(List<PlayerLeaderboardEntry> i_Entries)
    {
        List<LeaderBoardItem> items = new List<LeaderBoardItem>();
        foreach (PlayerLeaderboardEntry entry in i_Entries)
        {
            // StatValue is stored as BestStrikes whatever statistic was requested.
            items.Add(new LeaderBoardItem
            {
                RankPosition = entry.Position + 1,
                Id = entry.PlayFabId,
                DisplayName = entry.DisplayName,
                BestStrikes = entry.StatValue,
                FacebookId = linkedId(entry, LoginIdentityProvider.Facebook),
                GameCenterId = linkedId(entry, LoginIdentityProvider.GameCenter),
                GooglePlayId = linkedId(entry, LoginIdentityProvider.GooglePlay)
            });
        }
        return items;
    }

    /// <summary>
    /// Without a profile or linked-account list, or with no account of the provider, gives k_None;
    /// with several accounts of one provider the first wins.
    /// </summary>
    private static string linkedId(PlayerLeaderboardEntry i_Entry, LoginIdentityProvider i_Provider)
    {
        if (i_Entry.Profile != null && i_Entry.Profile.LinkedAccounts != null)
        {
            foreach (LinkedPlatformAccountModel account in i_Entry.Profile.LinkedAccounts)
            {
                if (account.Platform == i_Provider)
                {
                    return account.PlatformUserId;
                }
            }
        }
        return k_None;
    }

    #endregion
}
