// Stand-ins for the ad services, Heyzap and Unity Ads (plain): a fetch makes an ad available, showing it
// consumes it and reports the result through the listeners the scripts set; banners report loaded.
// A rewarded video completes unless a test sets CompletesVideos to false.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public delegate void NetworkCallbackListener(string i_Network, string i_Callback);

        public const int FLAG_NO_OPTIONS = 0;
        public const string k_Network = "heyzap";

        internal static NetworkCallbackListener s_NetworkListener;
        internal static bool s_Started;

        static HeyzapAds()
        {
            Engine.OnReset += () =>
            {
                s_Started = false;
                s_NetworkListener = null;
                HZIncentivizedAd.Reset();
                HZInterstitialAd.s_Listener = null;
                HZBannerAd.s_Listener = null;
            };
        }

        public static void SetGdprConsent(bool i_Consent) { }
        public static void SetNetworkCallbackListener(NetworkCallbackListener i_Listener) { s_NetworkListener = i_Listener; }

        public static void Start(string i_PublisherId, int i_Flags)
        {
            s_Started = true;
            Engine.Print("[Ads] Heyzap started");
        }

        public static void ShowMediationTestSuite() { Engine.Print("[Ads] Heyzap mediation test suite"); }

        internal static void Shown(string i_Kind)
        {
            Engine.Print("[Ads] Heyzap shows " + i_Kind);
            if (s_NetworkListener != null)
            {
                s_NetworkListener(k_Network, "show");
            }
        }
    }

    public delegate void AdDisplayListener(string i_AdState, string i_AdTag);

    public static class HZIncentivizedAd
    {
        /// <summary>
        /// Test setting: false makes the viewer close the next videos before their end.
        /// </summary>
        public static bool CompletesVideos = true;

        private static AdDisplayListener s_Listener;
        private static bool s_Available;

        internal static void Reset()
        {
            s_Listener = null;
            s_Available = false;
            CompletesVideos = true;
        }

        public static void SetDisplayListener(AdDisplayListener i_Listener) { s_Listener = i_Listener; }

        /// <summary>
        /// The video becomes available at once here, whereas the Heyzap SDK first loads it over the
        /// network.
        /// </summary>
        public static void Fetch()
        {
            if (HeyzapAds.s_Started)
            {
                s_Available = true;
            }
        }

        public static bool IsAvailable() { return s_Available; }

        /// <summary>
        /// The show, result and hide callbacks all run before Show returns here, whereas the SDK
        /// calls them as the ad opens and closes.
        /// </summary>
        public static void Show()
        {
            if (!s_Available)
            {
                return;
            }
            s_Available = false;
            HeyzapAds.Shown("rewarded video");
            if (s_Listener != null)
            {
                s_Listener("show", "default");
                s_Listener(CompletesVideos ? "incentivized_result_complete" : "incentivized_result_incomplete", "default");
                s_Listener("hide", "default");
            }
        }
    }

    public static class HZInterstitialAd
    {
        internal static AdDisplayListener s_Listener;

        public static void SetDisplayListener(AdDisplayListener i_Listener) { s_Listener = i_Listener; }

        /// <summary>
        /// Interstitials are fetched by the SDK itself once started.
        /// </summary>
        public static bool IsAvailable() { return HeyzapAds.s_Started; }

        public static void Show()
        {
            if (!IsAvailable())
            {
                return;
            }
            HeyzapAds.Shown("interstitial");
            if (HZInterstitialAd.s_Listener != null)
            {
                HZInterstitialAd.s_Listener("show", "default");
                HZInterstitialAd.s_Listener("hide", "default");
            }
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";

        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        internal static AdDisplayListener s_Listener;

        public static void SetDisplayListener(AdDisplayListener i_Listener) { s_Listener = i_Listener; }

        public static void ShowWithOptions(HZBannerShowOptions i_Options)
        {
            if (!HeyzapAds.s_Started)
            {
                return;
            }
            Engine.Print("[Ads] Heyzap banner at the " + i_Options.Position);
            if (s_Listener != null)
            {
                s_Listener("loaded", "default");
            }
        }

        public static void Hide() { Engine.Print("[Ads] Heyzap banner hidden"); }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// Test setting: false leaves the service without an ad to show.
        /// </summary>
        public static bool HasFill = true;

        private static bool s_Initialized;

        static Advertisement()
        {
            Engine.OnReset += () =>
            {
                s_Initialized = false;
                HasFill = true;
            };
        }

        public static bool isInitialized { get { return s_Initialized; } }

        /// <summary>
        /// Initialization completes at once and i_TestMode is ignored, whereas Unity Ads sets
        /// isInitialized only after the service answers.
        /// </summary>
        public static void Initialize(string i_GameId, bool i_TestMode = false) { s_Initialized = true; }

        /// <summary>
        /// The placement id is ignored here, whereas Unity Ads tracks readiness for each placement.
        /// </summary>
        public static bool IsReady(string i_PlacementId = null) { return s_Initialized && HasFill; }

        /// <summary>
        /// The service loads the next ad as soon as one is shown.
        /// </summary>
        public static void Show(string i_PlacementId, ShowOptions i_Options)
        {
            if (!IsReady(i_PlacementId))
            {
                if (i_Options != null && i_Options.resultCallback != null)
                {
                    i_Options.resultCallback(ShowResult.Failed);
                }
                return;
            }
            Engine.Print("[Ads] Unity Ads shows " + i_PlacementId);
            if (i_Options != null && i_Options.resultCallback != null)
            {
                // The result arrives before Show returns, whereas Unity Ads reports it only when
                // the ad closes.
                i_Options.resultCallback(ShowResult.Finished);
            }
        }
    }
}
