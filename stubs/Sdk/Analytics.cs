// Stand-ins for the analytics services (Google Analytics V4, GameAnalytics, Unity Analytics): each event is
// printed and kept in Sent until the engine resets.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static readonly List<string> Sent = new List<string>();

        static AnalyticsEvent()
        {
            Engine.OnReset += () => Sent.Clear();
        }

        private static void send(string i_Event)
        {
            Sent.Add(i_Event);
            Engine.Print("[Analytics] Unity " + i_Event);
        }

        /// <summary>
        /// Unity's AnalyticsEvent methods return an AnalyticsResult and take optional event data;
        /// these return nothing.
        /// </summary>
        public static void GameStart() { send("GameStart"); }
        public static void LevelStart(int i_Level) { send("LevelStart " + i_Level); }
        public static void LevelFail(int i_Level) { send("LevelFail " + i_Level); }
        public static void LevelComplete(int i_Level) { send("LevelComplete " + i_Level); }
    }
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    public static class GameAnalytics
    {
        public static readonly List<string> Sent = new List<string>();
        private static string s_Build;

        static GameAnalytics()
        {
            Engine.OnReset += () => Sent.Clear();
        }

        private static void send(string i_Event)
        {
            Sent.Add(i_Event);
            Engine.Print("[Analytics] GameAnalytics " + i_Event);
        }

        public static void SetBuildAllPlatforms(string i_Build) { s_Build = i_Build; }

        public static void Initialize()
        {
            send("Initialize build " + s_Build);
        }

        public static void NewProgressionEvent(GAProgressionStatus i_Status, string i_Progression) { send(string.Format("Progression {0} {1}", i_Status, i_Progression)); }
        public static void NewProgressionEvent(GAProgressionStatus i_Status, string i_Progression, int i_Score) { send(string.Format("Progression {0} {1} {2}", i_Status, i_Progression, i_Score)); }
        public static void NewBusinessEvent(string i_Currency, int i_Amount, string i_ItemType, string i_ItemId, string i_CartType) { send(string.Format("Business {0} {1} {2} {3} {4}", i_Currency, i_Amount, i_ItemType, i_ItemId, i_CartType)); }
    }
}

public class GoogleAnalyticsV4
{
    public static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
    public static readonly List<string> Sent = new List<string>();

    public string bundleVersion;

    static GoogleAnalyticsV4()
    {
        Engine.OnReset += () => Sent.Clear();
    }

    private static void send(string i_Event)
    {
        Sent.Add(i_Event);
        Engine.Print("[Analytics] GoogleAnalytics " + i_Event);
    }

    public void LogEvent(string i_Category, string i_Action, string i_Label, long i_Value) { send(string.Format("{0} | {1} | {2} | {3}", i_Category, i_Action, i_Label, i_Value)); }
    public void LogItem(string i_TransactionId, string i_Name, string i_Sku, string i_Category, double i_Price, long i_Quantity) { send(string.Format("Item {0} | {1} | {2} | {3} | {4} | {5}", i_TransactionId, i_Name, i_Sku, i_Category, i_Price, i_Quantity)); }
}
