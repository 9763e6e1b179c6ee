/*
 * Google Play login button. OnLogin configures and activates the Play Games platform, then
 * authenticates through LoginHandler. On success it sets the auto-login flag, stores the Play
 * Games user name and resets the profile picture.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayLoginButton : SocialLoginButton
{
    #region Methods
    private void OnEnable()
    {
    }

    protected override void OnLogin()
    {
        // Requests the profile OAuth scope, a server auth code and an ID token for the sign-in.
        var config = new PlayGamesClientConfiguration.Builder()
        .AddOauthScope("profile")
        .RequestServerAuthCode(false)
        .RequestIdToken()
        .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        // Activate makes Play Games the active Social platform, so Social.localUser below refers
        // to its user. It has to come after InitializeInstance.
        PlayGamesPlatform.Activate();

        LoginHandler.Authenticate(Social.localUser, Platform.GooglePlay, LoginSuccess, LoginFail);
        GoogleAnalyticsV4.instance.LogEvent("Social-GooglePlay-LoginStart", "None", "None", 0);
    }

    protected override void OnLoginSuccess(string i_ConnectedUserName)
    {
        Singleton<DataManager>.Instance.IsSocialAutoLogin = true;
        Singleton<DataManager>.Instance.GooglePlayUserName = Social.localUser.userName;
        SocialLoginUI.SetDefaultProfileImage();
        GoogleAnalyticsV4.instance.LogEvent("Social-GooglePlay-LoginFinished", string.Format("GooglePlayUserName: {0}", Singleton<DataManager>.Instance.GooglePlayUserName), "None", 0);
    }

    protected override void OnLoginFail()
    {
        GoogleAnalyticsV4.instance.LogEvent("Social-GooglePlay-LoginFailed", "None", "None", 0);
    }
    #endregion
}
