// Stand-in for the Facebook SDK (a sign-in service): signs in the user that the sign-in setting names
// (a cancelled login when it is set empty); a picture is a blank texture; an app request answers the
// recipients that a setting names (none: a cancelled request).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool i_IsUnityShown);
    public delegate void FacebookDelegate<T>(T i_Result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    internal class Result : ILoginResult, IGraphResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        /// <summary>
        /// Setting: the friends who accept the next app request, comma separated.
        /// </summary>
        public const string k_InvitesSetting = "BOWLING_FB_INVITES";

        private const string k_TokenPrefix = "fb-token:";
        private static int s_Requests;

        static FB()
        {
            Engine.OnReset += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// The Facebook user that a token belongs to, as Facebook answers a game server; null for a
        /// token it did not issue.
        /// </summary>
        public static string UserOfToken(string i_Token)
        {
            if (string.IsNullOrEmpty(i_Token) || !i_Token.StartsWith(k_TokenPrefix))
            {
                return null;
            }
            return i_Token.Substring(k_TokenPrefix.Length);
        }

        /// <summary>
        /// Initialization and its callback finish before Init returns, and the hide-Unity callback
        /// is never called, whereas the Facebook SDK initializes asynchronously.
        /// </summary>
        public static void Init(InitDelegate i_OnInitComplete = null, HideUnityDelegate i_OnHideUnity = null, string i_AuthResponse = null)
        {
            IsInitialized = true;
            if (i_OnInitComplete != null)
            {
                i_OnInitComplete();
            }
        }

        /// <summary>
        /// The permissions are ignored and the result is delivered before the call returns, whereas
        /// the Facebook SDK shows a login dialog and answers later.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> i_Permissions = null, FacebookDelegate<ILoginResult> i_Callback = null)
        {
            string user = LocalUser.DeviceUser();
            Result result = new Result();
            if (user == null)
            {
                result.Cancelled = true;
            }
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken { TokenString = k_TokenPrefix + user, UserId = "fb:" + user };
                result.AccessToken = AccessToken.CurrentAccessToken;
            }
            if (i_Callback != null)
            {
                i_Callback(result);
            }
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        public static void API(string i_Query, HttpMethod i_Method, FacebookDelegate<IGraphResult> i_Callback = null, IDictionary<string, string> i_FormData = null)
        {
            Result result = new Result();
            if (!IsInitialized)
            {
                result.Error = "Facebook is not initialized";
            }
            else if (i_Query.Contains("/picture"))
            {
                result.Texture = new Texture2D(128, 128) { name = i_Query };
            }
            else
            {
                result.Error = "Unsupported query " + i_Query;
            }
            if (i_Callback != null)
            {
                i_Callback(result);
            }
        }

        public static void AppRequest(string i_Message, IEnumerable<string> i_To = null, IEnumerable<object> i_Filters = null, IEnumerable<string> i_ExcludeIds = null, int? i_MaxRecipients = null, string i_Data = "", string i_Title = "", FacebookDelegate<IAppRequestResult> i_Callback = null)
        {
            Engine.Print(string.Format("[Facebook] app request \"{0}\": {1}", i_Title, i_Message));
            string invites = Environment.GetEnvironmentVariable(k_InvitesSetting);
            Result result = new Result();
            if (string.IsNullOrEmpty(invites))
            {
                result.Cancelled = true;
            }
            else
            {
                result.RequestID = "request" + (++s_Requests);
                result.To = invites.Split(',');
            }
            if (i_Callback != null)
            {
                i_Callback(result);
            }
        }
    }
}
