// Stand-ins for the sign-in services: Game Center through Social.localUser, and Google Play Games. The
// local user is the one that a setting names (a default name when unset; a cancelled sign-in when the
// setting is set empty).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool, string> i_Callback);
    }

    public class LocalUser : ILocalUser
    {
        /// <summary>
        /// Setting: the name of the user signed in on this device.
        /// </summary>
        public const string k_UserSetting = "BOWLING_SOCIAL_USER";
        public const string k_DefaultUser = "Player";

        private string m_UserName = string.Empty;
        private bool m_Authenticated;

        public string userName { get { return m_UserName; } }
        public string id { get { return m_Authenticated ? "G:" + m_UserName : string.Empty; } }
        public bool authenticated { get { return m_Authenticated; } }

        /// <summary>
        /// The user the setting names, or null when the setting is empty: the user cancels.
        /// </summary>
        public static string DeviceUser()
        {
            string user = Environment.GetEnvironmentVariable(k_UserSetting);
            if (user == null)
            {
                return k_DefaultUser;
            }
            return user.Length == 0 ? null : user;
        }

        public void Authenticate(Action<bool, string> i_Callback)
        {
            string user = DeviceUser();
            if (user == null)
            {
                i_Callback(false, "Authentication canceled");
                return;
            }
            m_UserName = user;
            m_Authenticated = true;
            i_Callback(true, null);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static ILocalUser s_LocalUser = new LocalUser();

        static Social()
        {
            Engine.OnReset += () => s_LocalUser = new LocalUser();
        }

        public static ILocalUser localUser { get { return s_LocalUser; } }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool RequestAuthCode;

        public class Builder
        {
            private readonly PlayGamesClientConfiguration m_Configuration = new PlayGamesClientConfiguration();

            public Builder AddOauthScope(string i_Scope)
            {
                return this;
            }

            public Builder RequestServerAuthCode(bool i_ForceRefresh)
            {
                m_Configuration.RequestAuthCode = true;
                return this;
            }

            public Builder RequestIdToken()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build() { return m_Configuration; }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using UnityEngine;

    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform s_Instance;

        public static bool DebugLogEnabled;

        private PlayGamesClientConfiguration m_Configuration;

        public static PlayGamesPlatform Instance { get { return s_Instance ?? (s_Instance = new PlayGamesPlatform()); } }

        public static void InitializeInstance(PlayGamesClientConfiguration i_Configuration)
        {
            Instance.m_Configuration = i_Configuration;
        }

        public static PlayGamesPlatform Activate() { return Instance; }

        public void Authenticate(Action<bool, string> i_Callback) { Social.localUser.Authenticate(i_Callback); }

        /// <summary>
        /// The code the game's server trades for the player's Google account; empty unless signed in
        /// with a configuration that asked for it.
        /// </summary>
        public string GetServerAuthCode()
        {
            if (!Social.localUser.authenticated || m_Configuration == null || !m_Configuration.RequestAuthCode)
            {
                return string.Empty;
            }
            return "gp-code:" + Social.localUser.userName;
        }
    }
}
