/*
 * Wraps the Heyzap ad SDK for interstitial, rewarded-video and banner ads. Init sets GDPR consent
 * and a network listener, and outside the editor starts the SDK, prefetches a rewarded video and
 * registers the three display listeners, so the show methods depend on Init having run. SDK
 * callbacks then drive the shared state: the network listener records the last network name that
 * tags logs and analytics events, the banner callback sets IsBannerVisible, which notifies every
 * handler in the shared dictionary, and the reward callback pays the stored caller callback and
 * restores sound. In the editor the three Show methods do nothing, and ShowBannerSim sets
 * visibility directly instead.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using Heyzap;
using UnityEngine;
using UnityEngine.Events;

public class HeyZapMediation
{
    public string PublisherId = "YOUR_HEYZAP_PUBLISHER_ID";
    public bool GDPRConsent = true;
    /// <summary>
    /// Holds the caller's handler from ShowRewardVideo until the completion callback runs it and
    /// clears it; an incomplete view leaves it in place until the next ShowRewardVideo replaces it.
    /// </summary>
    private Action<string> m_RewardVideoCallback;
    /// <summary>
    /// The same dictionary object the caller passed to Init, so handlers the caller adds or removes
    /// later are seen here; each string key holds one handler.
    /// </summary>
    private Dictionary<string, Action<bool>> m_OnBannerStateChange;
    private bool m_IsBannerVisible = false;

    /// <summary>
    /// Starts as "None" until the network listener reports a name, and is used as the network label
    /// in banner, interstitial and reward logs and analytics events.
    /// </summary>
    private string m_Network = "None";
    
    public bool IsBannerVisible
    {
        get { return m_IsBannerVisible; }
        // Handlers are notified on every set, even when the value is unchanged, so two load events
        // in a row fire them twice with true.
        set
        {
            m_IsBannerVisible = value;
            invokeBannerStateChange(value);
        }
    }

    private void invokeBannerStateChange(bool i_IsShown)
    {
        if (m_OnBannerStateChange != null && m_OnBannerStateChange.Values != null)
        {
            // ToList copies the handlers first, so a handler that adds or removes entries in the
            // shared dictionary while running does not invalidate the enumeration.
            foreach (Action<bool> action in m_OnBannerStateChange.Values.ToList())
            {
                if (action != null)
                {
                    action.InvokeSafe(i_IsShown);
                }
            }
        }
    }

    public void Init(ref Dictionary<string, Action<bool>> i_OnBannerStateChange)
    {
        // Only the reference is copied: if the caller later assigns a different dictionary to its
        // variable, this class keeps notifying the old one.
        m_OnBannerStateChange = i_OnBannerStateChange;
        Init();
    }
    public void Init()
    {
        // Consent and the network listener are set even in the editor, before the SDK is started.
        HeyzapAds.SetGdprConsent(GDPRConsent);
        HeyzapAds.SetNetworkCallbackListener(networkCallbackListener);
        if (!Application.isEditor)
        {
            HeyzapAds.Start(PublisherId, HeyzapAds.FLAG_NO_OPTIONS);
            // Prefetching here lets the first ShowRewardVideo find a video ready.
            HZIncentivizedAd.Fetch();
            HZInterstitialAd.SetDisplayListener(interstitialCallback);
            HZIncentivizedAd.SetDisplayListener(rewardCallback);
            HZBannerAd.SetDisplayListener(bannerCallback);
        }

    }

    public bool IsInterstitialAvailable()
    {
        return HZInterstitialAd.IsAvailable();
    }
    
    public bool IsRewardVideoAvailable()
    {
        return HZIncentivizedAd.IsAvailable();
    }

    public void ShowBannerSim()
    {
        IsBannerVisible = true;
    }
    
    public void ShowBanner()
    {
        if (!Application.isEditor)
        {
            HZBannerShowOptions showOptions = new HZBannerShowOptions();
            showOptions.Position = HZBannerShowOptions.POSITION_BOTTOM;
            // Visibility is not set here; it becomes true only when bannerCallback reports a load.
            HZBannerAd.ShowWithOptions(showOptions);   
        }
    }
    
    public void HideBanner()
    {
        HZBannerAd.Hide();
        // Hiding clears the flag directly, so handlers are told false at once rather than waiting
        // for an SDK event.
        IsBannerVisible = false;
    }

    public void ShowInterstitial()
    {
        if (!Application.isEditor)
        {
            if (HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
            }
            else
            {
                Debug.LogError("Ads-HeyZap ShowInterstitial(): Interstitial is not available");
            }   
        }
    }

    public void ShowRewardVideo(Action<string> i_Callback)
    {
        if (!Application.isEditor)
        {
            if (HZIncentivizedAd.IsAvailable())
            {
                // Music is muted before the video; rewardCallback restores the saved sound
                // settings for both complete and incomplete results.
                SoundManager.Instance.SetMusicMute(true, false);
                m_RewardVideoCallback = i_Callback;
                HZIncentivizedAd.Show();
            }
            else
            {
                Debug.LogError("Ads-HeyZap ShowRewardVideo(): RewardVideo is not available");
                // On no-fill the caller's callback is not stored, so it is never invoked for this
                // request; a new fetch is started so a later call may find a video.
                GoogleAnalyticsV4.instance.LogEvent("Ads-HeyZap", "NoFill-RewardVideo", m_Network, 0);
                HZIncentivizedAd.Fetch();
            }   
        }
    }

    #region Callbacks
    private void networkCallbackListener(string i_Network, string i_Callback)
    {
        m_Network = i_Network;
        // Every event updates m_Network, but only "show" is logged.
        if(i_Callback.Equals("show")){
            Debug.LogFormat("Ads-HeyZap: Shown Ad from network: {0}",i_Network);
            GoogleAnalyticsV4.instance.LogEvent("Ads-HeyZap", "General", m_Network, 0);
        }
    }
    
    
    private void bannerCallback(string i_AdState, string i_AdTag)
    {
        // Two state strings are accepted for each banner outcome.
        if(i_AdState.Equals("banner-loaded") || i_AdState.Equals("loaded")){
            Debug.LogFormat("Ads-HeyZap: Shown Banner from network: {0}", m_Network);
            IsBannerVisible = true;
        }
        if(i_AdState.Equals("banner-fetch_failed") || i_AdState.Equals("error")){
            Debug.LogFormat("Ads-HeyZap: Failed to show Banner from network: {0}", m_Network);
            IsBannerVisible = false;
            GoogleAnalyticsV4.instance.LogEvent("Ads-HeyZap", "Banner-NoFill", m_Network, 0);
        }
    }
    
    private void interstitialCallback(string i_AdState, string i_AdTag)
    {
        if(i_AdState.Equals("show")){
            Debug.LogFormat("Ads-HeyZap: Shown Interstitial from network: {0}", m_Network);
            GoogleAnalyticsV4.instance.LogEvent("Ads-HeyZap", "Interstitial", m_Network, 0);
        }
        if(i_AdState.Equals("failed")){
            Debug.LogFormat("Ads-HeyZap: Failed to show Interstitial from network: {0}", m_Network);
        }
        if(i_AdState.Equals("fetch_failed"))
        {
            Debug.LogFormat("Ads-HeyZap: Failed to fetch Interstitial from network: {0}", m_Network);
            GoogleAnalyticsV4.instance.LogEvent("Ads-HeyZap", "Interstitial-NoFill", m_Network, 0);
        }
    }
    
    private void rewardCallback(string i_AdState, string i_AdTag)
    {
        if(i_AdState.Equals("incentivized_result_complete")){
            Debug.LogFormat("Ads-HeyZap: Finished Showing RewardVideo from network: {0}", m_Network);
            DataManager.Instance.TotalVideosWatched += 1;
            // The count is incremented before logging, so the event carries the new total: 4
            // becomes 5 and is logged as "TotalVideosWatched: 5".
            GoogleAnalyticsV4.instance.LogEvent("Ads-HeyZap","RewardVideo", string.Format("TotalVideosWatched: {0} Network: {1}", DataManager.Instance.TotalVideosWatched, m_Network), 0);
            m_RewardVideoCallback.InvokeSafe(m_Network);
            m_RewardVideoCallback = null;
            SoundManager.Instance.SetMusicAndSoundMuteToSavedData();
        }
        // An incomplete view restores sound but neither rewards nor clears the stored callback.
        if(i_AdState.Equals("incentivized_result_incomplete")){
            Debug.LogFormat("Ads-HeyZap: User didn't complete RewardVideo from network: {0}", m_Network);
            SoundManager.Instance.SetMusicAndSoundMuteToSavedData();
        }
    }
    #endregion

    public void ShowTestSuite()
    {
        HeyzapAds.ShowMediationTestSuite();
    }
    
}
