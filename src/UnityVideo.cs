/*
 * Wraps the Unity Ads rewarded placement. Init chooses the game ID by platform and initializes the
 * SDK; ShowReward stores the caller's callback, mutes music and shows the placement;
 * HandleShowResult logs the outcome to analytics, passes "UnityAds" to the callback only when the
 * video finished, and restores sound settings. In the editor ShowReward skips the ad and reports
 * Finished directly, while availability still requires an initialized SDK.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class UnityVideo
{
    private string m_DebugAdUnityAndroid = "YOUR_ANDROID_TEST_AD_UNIT_ID";
    private string m_DebugAdUnityIOS = "YOUR_IOS_TEST_AD_UNIT_ID";

    private string m_PlacementId = "rewardedVideo";
    
    public string MediationAdapterClassName = "UnityAds";
    
    public bool IsLocked = false;
    
    //Video Reward 
    private Action<string> m_RewardCallBackAction;

    private string m_GameIdAndroid;
    private string m_GameIdIOS;
    
    private string m_GameId;
    
    private Action Callback;

    public void Init(string i_GameIdAndroid, string i_GameIdIOS, bool i_TestAds = false)
    {
        m_GameIdAndroid = i_GameIdAndroid;
        m_GameIdIOS = i_GameIdIOS;
        // Every platform other than the iPhone player, the editor included, uses the Android ID.
        m_GameId = Application.platform == RuntimePlatform.IPhonePlayer ? m_GameIdIOS : m_GameIdAndroid;
        Debug.LogErrorFormat("UnityAds Init with: {0}", m_GameId);
        Advertisement.Initialize(m_GameId, i_TestAds);
    }

    public void ShowReward(Action<string> i_Callback)
    {
        try
        {
            // When no video is ready, nothing happens and the callback is neither stored nor
            // invoked.
            if(IsRewardVideoAvailable())
            {
                m_RewardCallBackAction = i_Callback;
                var options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                if (Application.isEditor)
                {
                    HandleShowResult(ShowResult.Finished);
                    return;
                }
                SoundManager.Instance.SetMusicMute(true, false);
                Debug.LogError("UnityVideo-ShowReward(), Showing UnityAds Reward Video");
                Advertisement.Show(m_PlacementId, options);
            }
        }
        catch (Exception e)
        {
            e.Process("UnityVideo", "ShowReward");
        }
    }
    
    private void HandleShowResult(ShowResult i_Result)
    {
        // Only Finished invokes and clears the callback; Skipped or Failed leave it until the next
        // ShowReward replaces it.
        if (i_Result == ShowResult.Finished) 
        {
            Debug.LogError("UnityAds-HandleShowResult(), Video rewarded event received");
            GoogleAnalyticsV4.instance.LogEvent("Ads", "UnityVideoRewarded", MediationAdapterClassName, 0);
            m_RewardCallBackAction.InvokeSafe("UnityAds");
            m_RewardCallBackAction = null;
        }
        else if (i_Result == ShowResult.Skipped) 
        {
            Debug.LogError("UnityAds-HandleShowResult(), Video closed event received");
            GoogleAnalyticsV4.instance.LogEvent("Ads", "UnityVideoClosed", MediationAdapterClassName, 0);
        }
        else if (i_Result == ShowResult.Failed) 
        {
            Debug.LogError("UnityAds-HandleShowResult(), Video Failed to load event received");
            GoogleAnalyticsV4.instance.LogEvent("Ads", "UnityVideoFailedToLoad", MediationAdapterClassName, 0);
        }
        // Runs for every result, undoing the mute applied in ShowReward.
        SoundManager.Instance.SetMusicAndSoundMuteToSavedData();
    }

    public bool IsRewardVideoAvailable()
    {
        // IsReady is only asked once initialization has finished, for the placement that is shown.
        return Advertisement.isInitialized && Advertisement.IsReady(m_PlacementId);
    }
}
