/*
 * Facebook login button. OnLogin hands the stored token to LoginHandler.AuthenticateFacebook,
 * whose outcome comes back through the base class's LoginSuccess and LoginFail into the overrides
 * here. On success it records the Facebook name and loads the profile picture asynchronously.
 */
using Facebook.Unity;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;

public class FacebookLoginButton : SocialLoginButton
{
    #region Inspector Fields
    public Text UserNameAndRank;
    #endregion

    #region Methods
    public void onFacebookInitComplete()
    {
        Login(false);
    }

    protected override void OnLogin()
    {
        // This must be set before AuthenticateFacebook runs; once the Facebook login succeeds,
        // that method replaces it with the current access token's string.
        LoginHandler.FacebookAccessTokenId = SocialLoginUI.UserTokenId;
        LoginHandler.AuthenticateFacebook(LoginSuccess, LoginFail);

        GoogleAnalyticsV4.instance.LogEvent("Social-Facebook-LoginStart", "None", "None", 0);
    }

    protected override void OnLoginSuccess(string i_ConnectedUserName)
    {
        Singleton<DataManager>.Instance.IsFacebookSocialAutoLogin = true;
        Singleton<DataManager>.Instance.FacebookUserName = i_ConnectedUserName;

        PlayFabHelper.GetFacebookProfileImage("me", i_ProfileImage =>
        {
            Debug.LogError("Fetched Facebook Profile Image Successfully".SetColor(Color.cyan));

            // A null image leaves the profile picture as it was.
            if (i_ProfileImage != null)
            {
                SocialLoginUI.SetProfileImage(i_ProfileImage.ConvertToSprite());
            }
        });

        GoogleAnalyticsV4.instance.LogEvent("Social-Facebook-LoginFinished", string.Format("FacebookUserName: {0}", Singleton<DataManager>.Instance.FacebookUserName), "None", 0);
    }

    protected override void OnLoginFail()
    {
        GoogleAnalyticsV4.instance.LogEvent("Social-Facebook-LoginFailed", "None", "None", 0);
    }
    #endregion
}
