/*
 * Exposes Unity Remote Settings values as typed read-only properties, and each property reads its
 * key on access with a fallback used when the key is absent. When a fetch completes with data from
 * the server, it copies the Google Analytics tracker codes into PlayerPrefs and checks the IsKill
 * flag. After that first server update, the same check runs again whenever the app regains focus.
 * When the flag is set, it logs an analytics event and quits the application two seconds later.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RemoteSettingsManager : Singleton<RemoteSettingsManager>
{
    /// <summary>
    /// Each key string must match the name used on the Remote Settings side; if it doesn't match,
    /// the getters return their defaults without any error.
    /// </summary>
    const string k_DiamondsCheat = "DiamondsCheat";
    const string k_FPS = "FPS";
    const string k_GameOverRoundsInterstitial = "GameOverRoundsInterstitial";
    const string k_GameStrikesInterstitial = "GameStrikesInterstitial";
    const string k_AppLovinBannerEnabled = "AppLovinBannerEnabled";
    const string k_AppLovinInterstitialEnabled = "AppLovinInterstitialEnabled";
    const string k_AppLovinVideosEnabled = "AppLovinVideosEnabled";
    const string k_UnityAdsVideosEnabled = "UnityAdsVideosEnabled";
    const string k_IsBannerEnabled = "IsBannerEnabled";
    const string k_IsInterstitialEnabled = "IsInterstitialEnabled";
    const string k_IsKill = "IsKill";

    [Obsolete ("Legacy")]
    const string k_IsContinueFromHighScoreFree = "IsContinueFromHighScoreFree";
    const string k_MinHighScoreContinueDiamonds = "MinHighScoreContinueDiamonds";
    const string k_MaxHighScoreContinueDiamonds = "MaxHighScoreContinueDiamonds";
    const string k_IsHighScoreContinueDiamondsBased = "IsHighScoreContinueDiamondsBased";

    /// <summary>
    /// Fallbacks set in the Inspector, used when the server has not supplied the matching key.
    /// </summary>
    public int GameOverRoundsInterstitialDefault = 5;
    public int GameStrikesInterstitialDefault = -1;
    public int MinHighScoreContinueDiamondsDefault;
    public int MaxHighScoreContinueDiamondsDefault;

    /// <summary>
    /// Set only after a server update, so focus changes before the first successful fetch never run
    /// the IsKill check.
    /// </summary>
    bool m_IsApplicationFocusTryKillEnabled;

    public bool DiamondsCheat
    {
        get
        {
            // The getters call RemoteSettings on every access, so a value read later in a session
            // can differ from an earlier read once an update arrives.
            return RemoteSettings.GetBool(k_DiamondsCheat, false);
        }
    }

    public bool RemoteFPS
    {
        get
        {
            return RemoteSettings.GetBool(k_FPS, false);
        }
    }

    public int RemoteGameOverRoundsInterstitial
    {
        get
        {
            return RemoteSettings.GetInt(k_GameOverRoundsInterstitial, GameOverRoundsInterstitialDefault);
        }
    }

    public int RemoteGameStrikesInterstitial
    {
        get
        {
            return RemoteSettings.GetInt(k_GameStrikesInterstitial, GameStrikesInterstitialDefault);
        }
    }

    public bool IsAppLovinBannerEnabled
    {
        get
        {
            return RemoteSettings.GetBool(k_AppLovinBannerEnabled, false);
        }
    }

    public bool IsAppLovinInterstitialEnabled
    {
        get
        {
            return RemoteSettings.GetBool(k_AppLovinInterstitialEnabled, false);
        }
    }

    public bool IsAppLovinVideosEnabled
    {
        get
        {
            return RemoteSettings.GetBool(k_AppLovinVideosEnabled, false);
        }
    }
    public bool IsUnityAdsVideosEnabled
    {
        get
        {
            // Unlike the other ad toggles, this one defaults to true, so Unity Ads videos stay
            // enabled when no key is present.
            return RemoteSettings.GetBool(k_UnityAdsVideosEnabled, true);
        }
    }
    public string UnityAdsIdAndroid
    {
        get
        {
            // "-1" marks that no ID was supplied; RemoteSettingsUpdated compares the tracker
            // values against this same sentinel.
            return RemoteSettings.GetString ("UnityAdsIdAndroid", "-1");
        }
    }
    public string UnityAdsIdIOS
    {
        get
        {
            return RemoteSettings.GetString ("UnityAdsIdIOS", "-1");
        }
    }
    public string GATrackerAndroid
    {
        get
        {
            return RemoteSettings.GetString("GATrackerAndroid", "-1");
        }
    }
    public string GATrackerIOS
    {
        get
        {
            return RemoteSettings.GetString("GATrackerIOS", "-1");
        }
    }

    public bool IsBannerEnabled
    {
        get
        {
            return RemoteSettings.GetBool(k_IsBannerEnabled, false);
        }
    }

    public bool IsInterstitialEnabled
    {
        get
        {
            return RemoteSettings.GetBool(k_IsInterstitialEnabled, false);
        }
    }

    public int MinHighScoreContinueDiamonds
    {
        get
        {
            return RemoteSettings.GetInt(k_MinHighScoreContinueDiamonds, MinHighScoreContinueDiamondsDefault);
        }
    }

    public int MaxHighScoreContinueDiamonds
    {
        get
        {
            return RemoteSettings.GetInt(k_MaxHighScoreContinueDiamonds, MaxHighScoreContinueDiamondsDefault);
        }
    }

    public bool IsHighScoreContinueDiamondsBased
    {
        get
        {
            return RemoteSettings.GetBool(k_IsHighScoreContinueDiamondsBased, true);
        }
    }

    [Obsolete ("Legacy")]
    public bool IsContinueFromHighScoreFree
    {
        get
        {
            return RemoteSettings.GetBool(k_IsContinueFromHighScoreFree, false);
        }
    }

    public bool IsKill
    {
        get
        {
            return RemoteSettings.GetBool(k_IsKill, false);
        }
    }


    #region Life Cycle
    public override void Awake()
    {
        base.Awake();
        RemoteSettings.Completed += RemoteSettings_Completed;
    }

    void RemoteSettings_Completed(bool wasUpdatedFromServer, bool settingsChanged, int serverResponse)
    {
        Debug.LogErrorFormat("REMOTE COMPLETED, wasUpdatedFromServer: {0} settingsChanged: {1} serverResponse: {2}", wasUpdatedFromServer, settingsChanged, serverResponse);
        // Completed fires for each fetch attempt, but only results that came from the server go on
        // to RemoteSettingsUpdated.
        if (wasUpdatedFromServer)
        {
            RemoteSettingsUpdated();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }
    #endregion

    void RemoteSettingsUpdated()
    {
        Debug.LogError("Got Remote Update...");
        // Arms the focus check, so later returns to the app check IsKill again against the fetched
        // values.
        m_IsApplicationFocusTryKillEnabled = true;
        // Each tracker code is stored only when the server sent a real value; otherwise any
        // previously stored code stays as it was.
        if (GATrackerIOS != "-1")
        {
            PlayerPrefs.SetString("IOSTrackingCode", GATrackerIOS);
        }
        if (GATrackerAndroid != "-1")
        {
            PlayerPrefs.SetString("androidTrackingCode", GATrackerAndroid);
        }

        tryKill();
    }

    /// <summary>
    /// Runs on every focus change; once the check is armed, each return to the foreground calls
    /// tryKill again.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus && m_IsApplicationFocusTryKillEnabled)
        {
            tryKill();
        }
    }

    void tryKill()
    {
        if (IsKill)
        {
            Debug.LogError("Amazing Game");
            GoogleAnalyticsV4.instance.LogEvent("Impression", "AmazingGame", "None", 0);
            // Invoke looks the method up by name after a 2 second delay, so renaming kill breaks
            // this call without a compile error.
            Invoke("kill", 2);
        }
    }

    void kill()
    {
        Debug.LogError("Amazing Game2");
        Application.Quit();
    }
}
