/*
 * Routes banner, interstitial and reward-video requests to two ad providers that it owns and
 * initializes on Start. Unity Ads is initialized first. The mediation provider is initialized
 * next, and three seconds later the banner is shown if remote settings allow it. Banner and
 * interstitial requests are blocked when remote settings disable them or when no-ads is owned.
 * Reward videos ignore those flags and try the mediation provider first, then Unity Ads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdsMediationManager : Singleton<AdsMediationManager>
{

    #region PublicFields

    /// <summary>
    /// Primary provider for banners, interstitials and the test suite, and the first choice for
    /// reward videos.
    /// </summary>
    public HeyZapMediation HeyZapMediation = new HeyZapMediation();
    /// <summary>
    /// Used only for reward videos, when the mediation provider has none ready.
    /// </summary>
    public UnityVideo UnityVideo = new UnityVideo();

    /// <summary>
    /// Passed by ref into the mediation provider's Init, so handlers are keyed by string and
    /// receive the new banner visibility.
    /// </summary>
    public Dictionary<string, System.Action<bool>> OnBannerStateChange = new Dictionary<string, System.Action<bool>>();

    public bool GDPRConsent = true;
    public bool IsBannerVisible
    {
        // Reports false instead of throwing when the mediation provider is null.
        get { return HeyZapMediation != null ? HeyZapMediation.IsBannerVisible : false; }
    }


    #endregion

    #region PrivateFields

    private System.Action m_RewardVideoCallback;
    private string m_Network;
    private bool m_IsInit;
    private bool m_IsNoAdsPurchased { get { return Singleton<DataManager>.Instance.IsNoAds; } }

    private string m_GameIdAndroid = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    private string m_GameIdIOS = "YOUR_UNITY_ADS_IOS_GAME_ID";

    private int m_TestSuiteDebugCounterClick;

    #endregion

    #region PublicMethods

    /// <summary>
    /// Opens the test suite on every fifth call. Calls one to four only count; on the fifth the
    /// suite opens and the counter returns to zero.
    /// </summary>
    public void ShowTestSuiteDebugClick()
    {
        m_TestSuiteDebugCounterClick++;
        if (m_TestSuiteDebugCounterClick >= 5)
        {
            ShowTestSuite();
            m_TestSuiteDebugCounterClick = 0;
        }
    }

    #endregion

    #region PrivateMethods

    private void Start()
    {
        // Unity Ads is initialized before mediation, so the fallback provider is already set up
        // when the first reward request arrives.
        InitUnityAds();
        InitMediation();
    }

    public void InitUnityAds()
    {
        UnityVideo.Init(m_GameIdAndroid, m_GameIdIOS, false);
    }

    public void InitMediation()
    {
        // The m_IsInit guard makes repeat calls only log, so handlers are not registered twice and
        // a second LateStart is not scheduled.
        if (!m_IsInit)
        {
            Debug.LogError("AdsMediation InitMediation()");
            m_IsInit = true;
            HeyZapMediation.Init(ref OnBannerStateChange);
            // Invoke finds the method by its name string, so renaming LateStart would silently
            // stop the delayed banner.
            base.Invoke("LateStart", 3f);
        }
        else
        {
            Debug.LogError("AdsMediation already initialized");
        }
    }

    private void LateStart()
    {
        if (Singleton<RemoteSettingsManager>.Instance.IsBannerEnabled)
        {
            ShowBanner();
        }
        if (Singleton<RemoteSettingsManager>.Instance.IsInterstitialEnabled)
        {
        }
        Debug.LogError("AdMobMediation LateStart()");
    }

    public void ShowBanner()
    {
        // Checked again here because ShowBanner is public and can be called outside LateStart; no
        // banner while no ads is owned.
        if (Singleton<RemoteSettingsManager>.Instance.IsBannerEnabled && m_IsNoAdsPurchased == false)
        {
            HeyZapMediation.ShowBanner();
        }
        else
        {
            Debug.LogErrorFormat("{0}-{1}(): Banner is disabled by RemoteSettings", "AdsMediationManager", "ShowBanner");
        }

    }

    public void HideBanner()
    {
        HeyZapMediation.HideBanner();
    }

    public void ShowInterstitial()
    {
        if (Singleton<RemoteSettingsManager>.Instance.IsInterstitialEnabled && m_IsNoAdsPurchased == false)
        {
            HeyZapMediation.ShowInterstitial();
        }
        else
        {
            Debug.LogErrorFormat("{0}-{1}(): Interstitial is disabled by RemoteSettings", "AdsMediationManager", "ShowInterstitial");
        }
    }

    public void ShowRewardVideo()
    {
        ShowRewardVideo(null);
    }

    /// <summary>
    /// The result depends on the provider. In the editor the callback runs at once with "None" and
    /// no ad is shown. If neither provider has a video, the callback is never called and only a
    /// no-fill analytics event is sent.
    /// </summary>
    public void ShowRewardVideo(System.Action<string> i_RewardCallback)
    {
        if (Application.isEditor)
        {
            i_RewardCallback.InvokeSafe("None");
            return;
        }
        if (HeyZapMediation.IsRewardVideoAvailable())
        {
            HeyZapMediation.ShowRewardVideo(i_RewardCallback);
        }
        else if (UnityVideo.IsRewardVideoAvailable())
        {
            UnityVideo.ShowReward(i_RewardCallback);
        }
        else
        {
            Debug.LogErrorFormat("{0}-{1}(): HeyZap + UnityAds return with no-fill", "AdsMediationManager", "ShowRewardVideo");
            GoogleAnalyticsV4.instance.LogEvent("Ads", "HeyZap + UnityAds RewardVideo NoFill", "None", 0);
        }
    }

    public bool IsInterstitialLoaded()
    {
        return HeyZapMediation.IsInterstitialAvailable();
    }

    public bool IsRewardVideoLoaded()
    {
        // Checks the same two providers in the same order as ShowRewardVideo, so a true result
        // means that call will show a video.
        return HeyZapMediation.IsRewardVideoAvailable() || UnityVideo.IsRewardVideoAvailable();
    }

    public void ShowTestSuite()
    {
        HeyZapMediation.ShowTestSuite();
    }

    #endregion
}
