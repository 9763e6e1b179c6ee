/*
 * Game Center login button that authenticates Social.localUser through LoginHandler. On success it
 * enables social auto-login, records the Game Center user name and resets the profile picture to
 * the default.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterLoginButton : SocialLoginButton
{
    #region Inspector Fields
    public bool IsDebugShow = false;
    #endregion

    #region Methods
    private void OnEnable()
    {
        // Outside the editor, or with IsDebugShow off, the object deactivates itself as soon as it
        // is enabled.
        if (IsDebugShow && Application.isEditor)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    protected override void OnLogin()
    {
        LoginHandler.Authenticate(Social.localUser, Platform.GameCenter, LoginSuccess, LoginFail);
        GoogleAnalyticsV4.instance.LogEvent("Social-GameCenter-LoginStart", "None", "None", 0);
    }

    protected override void OnLoginSuccess(string i_ConnectedUserName)
    {
        Singleton<DataManager>.Instance.IsSocialAutoLogin = true;
        // The name is read from Social.localUser, not from the callback argument.
        Singleton<DataManager>.Instance.GameCenterUserName = Social.localUser.userName;
        SocialLoginUI.SetDefaultProfileImage();

        GoogleAnalyticsV4.instance.LogEvent("Social-GameCenter-LoginFinished", string.Format("GameCenterUserName: {0}", Singleton<DataManager>.Instance.GameCenterUserName), "None", 0);
    }

    protected override void OnLoginFail()
    {
        GoogleAnalyticsV4.instance.LogEvent("Social-GameCenter-LoginFailed", "None", "None", 0);
    }
    #endregion
}
