/*
 * Keeps the player's best-strikes score in sync between the local DataManager and a PlayFab
 * leaderboard, and fills PlayerRanks with entries for display. After any of the three social login
 * buttons reports success, it reads the cloud entry, uploads the local best if it is higher or
 * takes the cloud best if that is higher, then refreshes the rank and the list. Local best-score
 * changes are pushed straight to the leaderboard, and each scene load refreshes ranks when a
 * PlayFab client is logged in. Start initializes the Facebook SDK and may auto-login through Game
 * Center or Google Play, and Invite sends a Facebook app request whose result is logged to
 * analytics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PlayFab;
using PlayFab.ClientModels;
using Facebook.Unity;

public class SocialManager : Singleton<SocialManager>
{
    /// <summary>
    /// The same statistic name is used for both updates and queries, so both always address the
    /// same leaderboard.
    /// </summary>
    public const string k_LeaderboardName = "Best Strikes";

    [Header ("References")]
    public FacebookLoginButton FacebookLoginButton;
    public GameCenterLoginButton GameCenterLoginButton;
    public GooglePlayLoginButton GooglePlayLoginButton;

	PlayFabHelper m_PlayFabHelper = new PlayFabHelper();

    #region LeaderBoard

    public Action OnPlayerRanksValueChanged;
    /// <summary>
    /// Rebuilt by pullLeaderBoardTopAndAroundPlayer; listeners are notified after each fetch result
    /// is added, so they can see the list only partly filled.
    /// </summary>
    public List<LeaderBoardItem> PlayerRanks = new List<LeaderBoardItem>();

    #endregion

    #region Life Cycle

    public override void Awake()
    {
        base.Awake();

        // These references are required, because OnEnable and OnDisable subscribe through them
        // without null checks; here they are only logged.
        if (FacebookLoginButton == null)
        {
            Debug.LogError("Error! Please set reference for FacebookLoginButton");
        }

        if (GameCenterLoginButton == null)
        {
            Debug.LogError("Error! Please set reference for GameCenterLoginButton");
        }

        if (GooglePlayLoginButton == null)
        {
            Debug.LogError("Error! Please set reference for GooglePlayLoginButton");
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Every subscription made here is removed again in OnDisable, so handlers are not attached
        // twice across enable cycles.
        Singleton<DataManager>.Instance.OnStrikesBestScoreValueChanged += onStrikesBestScoreValueChanged;

        FacebookLoginButton.OnSocialLoginSuccess += onSocialLoginSuccess;
        GameCenterLoginButton.OnSocialLoginSuccess += onSocialLoginSuccess;
        GooglePlayLoginButton.OnSocialLoginSuccess += onSocialLoginSuccess;
    }

    public override void OnDisable()
    {
        base.OnDisable();

        // The DataManager instance is checked for null before unsubscribing; the button references
        // are used without that check.
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnStrikesBestScoreValueChanged -= onStrikesBestScoreValueChanged;
        }

        FacebookLoginButton.OnSocialLoginSuccess -= onSocialLoginSuccess;
        GameCenterLoginButton.OnSocialLoginSuccess -= onSocialLoginSuccess;
        GooglePlayLoginButton.OnSocialLoginSuccess -= onSocialLoginSuccess;
    }
    #endregion

    void Start()
    {
        // Init Facebook API only if needed
        if (FB.IsInitialized == false)
        {
            // With Facebook auto-login on, the init completion goes to the Facebook button's
            // handler; otherwise init runs without a callback.
            if (Singleton<DataManager>.Instance.IsFacebookSocialAutoLogin)
            {
                FB.Init(FacebookLoginButton.onFacebookInitComplete);
            }
            else
            {
                FB.Init();
            }
        }

        // Platform auto-login is tried only when Facebook auto-login is off; platforms other than
        // iOS and Android get no auto-login here.
        if (Singleton<DataManager>.Instance.IsFacebookSocialAutoLogin == false && Singleton<DataManager>.Instance.IsSocialAutoLogin == true)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GameCenterLoginButton.Login(false);
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                GooglePlayLoginButton.Login(false);
            }
        }
    }

    public void onSocialLoginSuccess ()
    {
        try
        {
            m_PlayFabHelper.GetLeaderboardPlayerPosition(SocialManager.k_LeaderboardName, (userNameCloud, leaderboardRankPositionCloud, bestStrikesValueCloud) =>
            {
                // A cloud value of 0 counts as no score yet, so the local best is uploaded and the
                // rank is fetched through the upload's callback.
                if (bestStrikesValueCloud == 0)
                {
                    Debug.LogError(string.Format("Syncing DataManager to the Cloud... updating StrikesBestCloud from {0} to {1}", bestStrikesValueCloud, Singleton<DataManager>.Instance.StrikesBest));
                    UpdateLeaderboardBestStrikes(Singleton<DataManager>.Instance.StrikesBest, GetPlayerRankPosition);
                }
                else
                {
                    Debug.LogError(string.Format("Syncing between Cloud and DataManager... UserName: {0} Rank: {1}(L) <-> {2}(C) StrikesBest {3}(L) <-> {4}(C)", userNameCloud, Singleton<DataManager>.Instance.PlayerRank, leaderboardRankPositionCloud, Singleton<DataManager>.Instance.StrikesBest, bestStrikesValueCloud));

                    // Update Player Rank Info
                    if (Singleton<DataManager>.Instance.PlayerRank != leaderboardRankPositionCloud)
                    {
                        Singleton<DataManager>.Instance.PlayerRank = leaderboardRankPositionCloud;
                    }

                    // Update StrikesBest
                    if (Singleton<DataManager>.Instance.StrikesBest > bestStrikesValueCloud)
                    {
                        UpdateLeaderboardBestStrikes(Singleton<DataManager>.Instance.StrikesBest, GetPlayerRankPosition);
                    }
                    else if (Singleton<DataManager>.Instance.StrikesBest < bestStrikesValueCloud)
                    {
                        Singleton<DataManager>.Instance.StrikesBest = bestStrikesValueCloud;
                        GetPlayerRankPosition();
                    }
                    else
                    {
                        GetPlayerRankPosition();
                    }
                }
            });
        }
        catch (Exception e)
        {
            e.Process(name, "onSocialLoginSuccess");
        }
    }

    public override void OnSceneLoaded(UnityEngine.SceneManagement.Scene i_Scene, UnityEngine.SceneManagement.LoadSceneMode i_LoadSceneMode)
    {
        base.OnSceneLoaded(i_Scene, i_LoadSceneMode);
        try
        {
            // Leaderboard queries need a logged-in PlayFab client; without one the refresh is
            // skipped on this scene load.
            if(PlayFabClientAPI.IsClientLoggedIn() == true)
            {
                GetPlayerRankPosition();
            }
            else
            {
                Debug.LogError("SocialManager-OnSceneLoad: Need to log into PlayFab before Getting Player Rank Position".SetColor(Color.cyan));
            }
        }
        catch (Exception e)
        {
            e.Process(name, "OnSceneLoaded");
        }
    }

    #region Strikes Best Updates

    /// <summary>
    /// Updating Leaderboard BestStrikes and
    /// invoking the callback on success
    /// </summary>
    public void UpdateLeaderboardBestStrikes(int i_Value, Action i_Callback = null)
    {
        try
        {
            Debug.LogError(string.Format("Started updating user StrikesBest: {0}", i_Value));
            // The caller's callback runs 3 seconds after the update result arrives, so rank
            // queries chained from it also wait that long.
            m_PlayFabHelper.UpdatePlayerStatistics(SocialManager.k_LeaderboardName, i_Value, (result) =>
            {
                Debug.LogError(string.Format("Finished updating user StrikesBest: {0}", Singleton<DataManager>.Instance.StrikesBest));
                DOVirtual.DelayedCall(3, () =>
                {
                    i_Callback.InvokeSafe();
                });
            });
        }
        catch (Exception e)
        {
            e.Process(name, "UpdateLeaderboardBestStrikes");
        }
    }
    #endregion

    /// <summary>
    /// Calls with no arguments, and conversions of the method group to Action, bind to this
    /// overload, which passes a null callback.
    /// </summary>
    public void GetPlayerRankPosition()
    {
        GetPlayerRankPosition(null);
    }
    public void GetPlayerRankPosition(Action i_Callback = null)
    {
        try
        {
            m_PlayFabHelper.GetLeaderboardPlayerPosition(SocialManager.k_LeaderboardName, (userName, leaderboardRankPosition, bestStrikesValue) =>
            {
                Debug.LogError(string.Format("Pulled rank, UserName: {0} Rank: {1} StrikesBest {2}", userName, leaderboardRankPosition, bestStrikesValue));

                // Update Player Rank Info
                if(Singleton<DataManager>.Instance.PlayerRank != leaderboardRankPosition)
                {
                    Singleton<DataManager>.Instance.PlayerRank = leaderboardRankPosition;
                }
                
                // The list layout depends on the rank just received from this query, not on an
                // earlier stored rank.
                pullLeaderBoardTopAndAroundPlayer(leaderboardRankPosition);

                // Invoked right after the list requests are issued, without depending on their
                // result callbacks.
                i_Callback.InvokeSafe();
            });
        }
        catch (Exception e)
        {
            e.Process(name, "GetPlayerRankPosition");
        }
    }

    void pullLeaderBoardTopAndAroundPlayer(int i_PlayerRank)
    {
        try
        {
            // Clear data
            PlayerRanks.Clear();

            // If Player Rank is 5th or better pull 6 players from the top
            if(i_PlayerRank <= 5)
            {
                Debug.LogError("Pulling leaderboard... TOP-6");
                m_PlayFabHelper.GetLeaderboardTopN(k_LeaderboardName, 6, (leaderBoardItems) => {
                    PlayerRanks.AddRange(leaderBoardItems);
                    OnPlayerRanksValueChanged.InvokeSafe();
                });
            }
            // If Player Rank is 6th or worse pull 3 players from the top and 3 around the player
            else
            {
                Debug.LogError("Pulling leaderboard... TOP-3 + AroundPlayer-3");
                m_PlayFabHelper.GetLeaderboardTopN(k_LeaderboardName, 3, (leaderBoardItems) => {
                    // Top entries are inserted at index 0, so they stay first even when the
                    // around-player results arrive earlier.
                    PlayerRanks.InsertRange(0, leaderBoardItems);
                    OnPlayerRanksValueChanged.InvokeSafe();
                });
                m_PlayFabHelper.GetLeaderboardAroundPlayerN(k_LeaderboardName, 3, (leaderBoardItems) => {
                    PlayerRanks.AddRange(leaderBoardItems);
                    OnPlayerRanksValueChanged.InvokeSafe();
                });
            }
        }
        catch (Exception e)
        {
            e.Process(name, "pullLeaderBoardTopAndAroundPlayer");
        }
    }

    void onStrikesBestScoreValueChanged(int i_Value)
    {
        try
        {
            Debug.LogError("SocialManager StrikesBest changed to " + i_Value);
            UpdateLeaderboardBestStrikes(i_Value);
        }
        catch (Exception e)
        {
            e.Process(name, "onStrikesBestScoreValueChanged");
        }
    }

    #region Facebook Invite
    public void Invite()
    {
        try
        {
            if (FB.IsInitialized == true)
            {
                // Does nothing unless the Facebook SDK is initialized; the request text includes
                // the saved best score, or 0 when none is stored.
                FB.AppRequest("My Best Strikes are " + (Singleton<DataManager>.Instance.GetInt(eDataTypeInt.StrikesBest, 0)) + " points! Can you beat it?", null, null, null, null, string.Empty, "Friend Challenge!", this.inviteFinishedCallback);
            }
        }
        catch (Exception e)
        {
            e.Process(name, "Invite");
        }
    }
    void inviteFinishedCallback(IAppRequestResult result)
    {
        try
        {
            // The recipient count comes from splitting the joined list on commas; for example
            // "a,b" gives 2.
            string invites = result.To.ToCommaSeparateList();

            Debug.LogError(string.Format("Sent Invite to {0}: {1}", invites.Split(',').Length, invites));

            GoogleAnalyticsV4.instance.LogEvent("Social-Facebook-Invite", string.Format("FacebookUser: {0} Invites: {1}", Singleton<DataManager>.Instance.FacebookUserName, invites), "None", 0);
        }
        catch (Exception e)
        {
            e.Process(name, "appRequestCallback");
        }
    }
    #endregion

    /// <summary>
    /// Logs the player's name, best score and rank to analytics before opening the leaderboard
    /// screen.
    /// </summary>
    public void ShowLeaderBoard()
    {
        // Analytics
        string username = string.Format("Username: {0} StrikesBest: {1} Rank: {2}", Singleton<DataManager>.Instance.CurrentSocialUserName, Singleton<DataManager>.Instance.StrikesBest, Singleton<DataManager>.Instance.PlayerRank);
        Debug.LogError(string.Format("Social-Leaderboard: {0}", username));
        GoogleAnalyticsV4.instance.LogEvent("Social-Leaderboard", username, "None", 0);

        Singleton<GUIManager>.Instance.ShowScreen(Singleton<GUIManager>.Instance.Screens.LeaderBoard, false);
    }
}
