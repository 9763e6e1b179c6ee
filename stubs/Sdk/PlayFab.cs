// Stand-in for the PlayFab game server (plain): accounts from the sign-in token, player statistics and
// leaderboards ranked from the stored values. Other players come from PlayFabPlayers.json beside the
// program; the server's state is kept in a file that a setting names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PlayFab.ClientModels;

namespace PlayFab.ClientModels
{
    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetPlayerProfile;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public PlayerProfileModel PlayerProfile;
    }

    public class LoginWithFacebookRequest
    {
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
        public string AccessToken;
        public bool? CreateAccount;
    }

    public class LoginWithGameCenterRequest
    {
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
        public string PlayerId;
        public bool? CreateAccount;
    }

    public class LoginWithGoogleAccountRequest
    {
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
        public string ServerAuthCode;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardAroundPlayerRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
    }

    public enum LoginIdentityProvider
    {
        Unknown,
        Facebook,
        GameCenter,
        GooglePlay
    }

    public class LinkedPlatformAccountModel
    {
        public LoginIdentityProvider? Platform;
        public string PlatformUserId;
    }

    public class PlayerProfileModel
    {
        public string PlayerId;
        public string DisplayName;
        public List<LinkedPlatformAccountModel> LinkedAccounts;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int StatValue;
        public int Position;
        public PlayerProfileModel Profile;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }
}

namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        Unknown,
        InvalidParams,
        AccountNotFound,
        NotAuthenticated,
        InvalidFacebookToken,
        InvalidGameCenterAuthRequest,
        InvalidGoogleToken
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport() { return string.Format("{0}: {1}", Error, ErrorMessage); }
    }

    public static class PlayFabClientAPI
    {
        /// <summary>
        /// Setting: the file that holds the server's accounts. Unset, .server/playfab.json under the
        /// working folder.
        /// </summary>
        public const string k_ServerSetting = "BOWLING_SERVER_DATA";

        private class Account
        {
            public string PlayFabId { get; set; }
            public string DisplayName { get; set; }
            public Dictionary<string, string> Logins { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> Statistics { get; set; } = new Dictionary<string, int>();
        }

        private static List<Account> s_Accounts;
        private static Account s_Player;

        static PlayFabClientAPI()
        {
            UnityEngine.Engine.OnReset += () =>
            {
                s_Accounts = null;
                s_Player = null;
            };
        }

        private static string serverPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(k_ServerSetting);
                return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), ".server", "playfab.json") : path;
            }
        }

        private static List<Account> accounts
        {
            get
            {
                if (s_Accounts == null)
                {
                    string path = File.Exists(serverPath) ? serverPath : Path.Combine(AppContext.BaseDirectory, "PlayFabPlayers.json");
                    s_Accounts = File.Exists(path) ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(path)) : new List<Account>();
                }
                return s_Accounts;
            }
        }

        private static void store()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(serverPath));
            File.WriteAllText(serverPath, JsonSerializer.Serialize(s_Accounts));
        }

        public static bool IsClientLoggedIn() { return s_Player != null; }

        public static void ForgetAllCredentials() { s_Player = null; }

        /// <summary>
        /// In this stub every call runs its callback before it returns, while the PlayFab SDK calls
        /// back later, once the server has answered.
        /// </summary>
        private static void login(string i_Provider, string i_ProviderUserId, string i_DisplayName, bool i_Create, GetPlayerCombinedInfoRequestParams i_Info, PlayFabErrorCode i_InvalidCode, Action<LoginResult> i_Result, Action<PlayFabError> i_Error)
        {
            if (string.IsNullOrEmpty(i_ProviderUserId))
            {
                i_Error(new PlayFabError { Error = i_InvalidCode, ErrorMessage = "The " + i_Provider + " credentials were refused" });
                return;
            }
            Account account = accounts.FirstOrDefault(a => a.Logins.ContainsKey(i_Provider) && a.Logins[i_Provider] == i_ProviderUserId);
            bool created = false;
            if (account == null)
            {
                if (!i_Create)
                {
                    i_Error(new PlayFabError { Error = PlayFabErrorCode.AccountNotFound, ErrorMessage = "User not found" });
                    return;
                }
                // The stub numbers ids itself: eight hex digits, counted from 0x1000 by the number
                // of accounts already stored. With three accounts, 3 + 0x1000 = 0x1003 gives
                // "00001003". The PlayFab server assigns its own ids.
                account = new Account { PlayFabId = string.Format("{0:X8}", accounts.Count + 0x1000), DisplayName = i_DisplayName };
                account.Logins[i_Provider] = i_ProviderUserId;
                accounts.Add(account);
                created = true;
                store();
            }
            s_Player = account;
            LoginResult result = new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created };
            if (i_Info != null && i_Info.GetPlayerProfile)
            {
                result.InfoResultPayload = new GetPlayerCombinedInfoResultPayload { PlayerProfile = new PlayerProfileModel { PlayerId = account.PlayFabId, DisplayName = account.DisplayName } };
            }
            i_Result(result);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest i_Request, Action<LoginResult> i_Result, Action<PlayFabError> i_Error, object i_CustomData = null)
        {
            string user = Facebook.Unity.FB.UserOfToken(i_Request.AccessToken);
            login("Facebook", user == null ? null : "fb:" + user, user, i_Request.CreateAccount == true, i_Request.InfoRequestParameters, PlayFabErrorCode.InvalidFacebookToken, i_Result, i_Error);
        }

        public static void LoginWithGameCenter(LoginWithGameCenterRequest i_Request, Action<LoginResult> i_Result, Action<PlayFabError> i_Error, object i_CustomData = null)
        {
            login("GameCenter", i_Request.PlayerId, null, i_Request.CreateAccount == true, i_Request.InfoRequestParameters, PlayFabErrorCode.InvalidGameCenterAuthRequest, i_Result, i_Error);
        }

        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest i_Request, Action<LoginResult> i_Result, Action<PlayFabError> i_Error, object i_CustomData = null)
        {
            string code = i_Request.ServerAuthCode;
            // Only a code made of "gp-code:" and a name is accepted, and the name after the prefix
            // becomes the login. The PlayFab server checks the code with Google instead.
            string user = code != null && code.StartsWith("gp-code:") ? "gp:" + code.Substring("gp-code:".Length) : null;
            login("GooglePlay", user, null, i_Request.CreateAccount == true, i_Request.InfoRequestParameters, PlayFabErrorCode.InvalidGoogleToken, i_Result, i_Error);
        }

        private static bool checkLoggedIn(Action<PlayFabError> i_Error)
        {
            if (s_Player == null)
            {
                i_Error(new PlayFabError { Error = PlayFabErrorCode.NotAuthenticated, ErrorMessage = "Must be logged in to call this method" });
                return false;
            }
            return true;
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest i_Request, Action<UpdateUserTitleDisplayNameResult> i_Result, Action<PlayFabError> i_Error, object i_CustomData = null)
        {
            if (!checkLoggedIn(i_Error))
            {
                return;
            }
            // Any name is taken as it is. The stub skips the length and uniqueness checks that the
            // PlayFab server makes on display names.
            s_Player.DisplayName = i_Request.DisplayName;
            store();
            i_Result(new UpdateUserTitleDisplayNameResult { DisplayName = i_Request.DisplayName });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest i_Request, Action<UpdatePlayerStatisticsResult> i_Result, Action<PlayFabError> i_Error, object i_CustomData = null)
        {
            if (!checkLoggedIn(i_Error))
            {
                return;
            }
            foreach (StatisticUpdate update in i_Request.Statistics)
            {
                s_Player.Statistics[update.StatisticName] = update.Value;
            }
            store();
            i_Result(new UpdatePlayerStatisticsResult());
        }

        /// <summary>
        /// Players with the statistic, best first; equal values keep the order the accounts were made in.
        /// </summary>
        private static List<PlayerLeaderboardEntry> ranking(string i_Statistic)
        {
            List<Account> ranked = accounts.Where(a => a.Statistics.ContainsKey(i_Statistic) || a == s_Player)
                .OrderByDescending(a => a.Statistics.ContainsKey(i_Statistic) ? a.Statistics[i_Statistic] : 0).ToList();
            return ranked.Select((a, i) => new PlayerLeaderboardEntry
            {
                PlayFabId = a.PlayFabId,
                DisplayName = a.DisplayName,
                StatValue = a.Statistics.ContainsKey(i_Statistic) ? a.Statistics[i_Statistic] : 0,
                Position = i,
                Profile = new PlayerProfileModel
                {
                    PlayerId = a.PlayFabId,
                    DisplayName = a.DisplayName,
                    LinkedAccounts = a.Logins.Select(l => new LinkedPlatformAccountModel { Platform = (LoginIdentityProvider)Enum.Parse(typeof(LoginIdentityProvider), l.Key), PlatformUserId = l.Value }).ToList()
                }
            }).ToList();
        }

        public static void GetLeaderboard(GetLeaderboardRequest i_Request, Action<GetLeaderboardResult> i_Result, Action<PlayFabError> i_Error, object i_CustomData = null)
        {
            if (!checkLoggedIn(i_Error))
            {
                return;
            }
            List<PlayerLeaderboardEntry> all = ranking(i_Request.StatisticName);
            // When MaxResultsCount is not given, the stub returns up to 100 entries. PlayFab's own
            // default for this request is 10.
            i_Result(new GetLeaderboardResult { Leaderboard = all.Skip(i_Request.StartPosition).Take(i_Request.MaxResultsCount ?? 100).ToList() });
        }

        /// <summary>
        /// The player and the ones ranked just above and below, i_Request.MaxResultsCount in all.
        /// </summary>
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest i_Request, Action<GetLeaderboardAroundPlayerResult> i_Result, Action<PlayFabError> i_Error, object i_CustomData = null)
        {
            if (!checkLoggedIn(i_Error))
            {
                return;
            }
            List<PlayerLeaderboardEntry> all = ranking(i_Request.StatisticName);
            int count = i_Request.MaxResultsCount ?? 10;
            int index = all.FindIndex(e => e.PlayFabId == s_Player.PlayFabId);
            int start = Math.Max(0, Math.Min(index - (count - 1) / 2, all.Count - count));
            i_Result(new GetLeaderboardAroundPlayerResult { Leaderboard = all.Skip(start).Take(count).ToList() });
        }
    }
}
