/*
 * Static entry point for social sign-in followed by PlayFab sign-in. Authenticate handles Game
 * Center and Google Play, and AuthenticateFacebook handles Facebook. On social success, each of
 * them calls AuthenticatePlayFab, which picks the PlayFabHelper login for the platform and passes
 * the caller's callbacks on. A social failure invokes the fail callback here.
 * FacebookAccessTokenId and LocalUser are static state written during sign-in.
 */
using System;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class LoginHandler
{
    #region Fields
    /// <summary>
    /// AuthenticatePlayFab reads this for the Facebook case, so it must hold the token before that
    /// call.
    /// </summary>
    public static string FacebookAccessTokenId = string.Empty;

    public static ILocalUser LocalUser;

    public static bool IsPlayFabAuthenticated()
    {
        return PlayFabClientAPI.IsClientLoggedIn();
    }

    public static void Authenticate(ILocalUser i_LocalUser, Platform i_Platform, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        try
        {
            // If PlayFab already has a logged-in client, nothing happens and neither callback is
            // invoked.
            if (!PlayFabClientAPI.IsClientLoggedIn())
            {
                if (i_Platform == Platform.GooglePlay)
                {
                    LocalUser = i_LocalUser;
                    // Google Play signs in through the Play Games instance, not through the passed
                    // local user's Authenticate.
                    GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((i_Success, i_Error) =>
                    {
                        processSocialAuthentication(i_LocalUser, i_Platform, i_Success, i_Error, i_SuccessCallback, i_FailCallback);
                    });
                }
                else
                {
                    LocalUser = i_LocalUser;
                    LocalUser.Authenticate((i_Success, i_Error) =>
                    {
                        processSocialAuthentication(i_LocalUser, i_Platform, i_Success, i_Error, i_SuccessCallback, i_FailCallback);
                    });
                }
            }
        }
        catch (Exception e)
        {
            // Exceptions are handed to Process with this class and method name instead of
            // propagating.
            e.Process("LoginHandler", "Authenticate");
        }
    }

    public static void AuthenticateFacebook(Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        // Runs when either PlayFab or Facebook is signed out; if both are signed in, no callback
        // is invoked.
        if (!PlayFabClientAPI.IsClientLoggedIn() || !FB.IsLoggedIn)
        {
            Action successLogin = () =>
            {
                Debug.LogError("<color=cyan>Authenticated Facebook</color>");
                // Falls back to an empty token when Facebook reports no current access token.
                FacebookAccessTokenId = AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.TokenString : string.Empty;
                AuthenticatePlayFab(null, Platform.Facebook, i_SuccessCallback, i_FailCallback);
            };

            // An existing Facebook session skips LogInWithReadPermissions and goes straight to
            // PlayFab.
            if (FB.IsLoggedIn)
            {
                successLogin();
            }
            else
            {
                FB.LogInWithReadPermissions(null, i_Result =>
                {
                    if (i_Result != null)
                    {
                        // A null or empty Error counts as success; a set Error or a null result
                        // calls the fail callback.
                        if (string.IsNullOrEmpty(i_Result.Error))
                        {
                            successLogin();
                        }
                        else
                        {
                            Debug.LogError(string.Format("<color=cyan>Failed to authenticate Facebook: {0}</color>", i_Result.Error));
                            i_FailCallback.InvokeSafe();
                        }
                    }
                    else
                    {
                        Debug.LogError("FB.Login result return null");
                        i_FailCallback.InvokeSafe();
                    }
                });
            }
        }
    }

    public static void LogOut()
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            // Clears the stored PlayFab credentials, then logs out of Facebook if that session is
            // active.
            PlayFabClientAPI.ForgetAllCredentials();
        }

        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }
    }

    private static void processSocialAuthentication(ILocalUser i_LocalUser, Platform i_Platform, bool i_Success, string i_Error, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        if (i_Success)
        {
            Debug.LogError(string.Format("<color=cyan>Authenticated {0}, UserName: {1}</color>", i_Platform, Social.localUser.userName));
            AuthenticatePlayFab(i_LocalUser, i_Platform, i_SuccessCallback, i_FailCallback);
        }
        else
        {
            Debug.LogError(string.Format("<color=cyan>Failed to authenticate {0}: {1}</color>", i_Platform, i_Error));
            i_FailCallback.InvokeSafe();
        }
    }

    public static void AuthenticatePlayFab(ILocalUser i_LocalUser, Platform i_Platform, Action<string> i_SuccessCallback, Action i_FailCallback)
    {
        // A platform other than these three starts no login and invokes neither callback.
        switch (i_Platform)
        {
            case Platform.Facebook:
                PlayFabHelper.LoginToPlayFabFacebook(FacebookAccessTokenId, i_SuccessCallback, i_FailCallback);
                break;
            case Platform.GameCenter:
                PlayFabHelper.LoginToPlayFabGameCenter(i_LocalUser, i_SuccessCallback, i_FailCallback);
                break;
            case Platform.GooglePlay:
                PlayFabHelper.LoginToPlayFabGooglePlay(i_LocalUser, i_SuccessCallback, i_FailCallback);
                break;
        }
    }
    #endregion
}
