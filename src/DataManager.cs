using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyEditor;
using GameAnalyticsSDK;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

/// <summary>
/// All the data in the game will store here.
/// The point of this class is to manage the data save load memory.
/// </summary>
public class DataManager : Singleton<DataManager>
{
    #region Members

    public InputMode InputMode;

    public Action<int> OnDiamondsValueChanged;
    public Action<int> OnPinsValueChanged;
    public Action<int> OnStrikesValueChanged;
    public Action<int> OnStrikesBestScoreValueChanged;
    public Action<int> OnStrikesBestHighScore;
    public Action<bool> OnNoAdsValueChanged;
    public Action<bool> OnIsAllUnlockedValueChanged;
    public Action<int> OnPlayerRankValueChanged;
    public Action<int> OnLivesValueChanged;

    
    [ReadOnly] public int CurrentPins;
    [ReadOnly] public int CurrentDiamonds;
    [ReadOnly] public int CurrentStrikes;
    [ReadOnly] public int CurrentGameRounds;

    public bool WasGiftCollected = false;
    public int InitialLives = 5;
    public int MaxLives = 9;

    private Dictionary<eDataTypeInt, int> m_DataInt = new Dictionary<eDataTypeInt, int>();
    private Dictionary<eDataTypeString, string> m_DataString = new Dictionary<eDataTypeString, string>();
    private Dictionary<string, bool> m_Avatars = new Dictionary<string, bool>();

    private DateTime
        m_GiftTime = new DateTime(); //make sure you use the same timezone when compare between m_GiftTime and DateTime.Now!!!
    private string m_SelectedBall = string.Empty;

    private int m_Pins = 0;

    // held for performance - not to allocate every time
    private int m_DummyInt = 0;
    private string m_DummyString = string.Empty;

    int m_TotalGameRounds = 0;
    private const string k_Gift = "Gift";

    private bool m_DidTryToRecreate;

    private bool m_WasNewHighScoreFired = false;

    // bool vibration will be OFF by default for android and ON for IOS
    public bool DefaultVibrationAndroid = false;
    public bool DefaultVibrationIOS = true;

    #endregion

    #region Properties

    public int GameLaunch
    {
        get { return GetInt(eDataTypeInt.GameLaunch); }
        set { SaveInt(eDataTypeInt.GameLaunch, value); }
    }

    public int Lives
    {
        get { return GetInt(eDataTypeInt.Lives); }
        set
        {
            SaveInt(eDataTypeInt.Lives, Mathf.Min(value, MaxLives));
            OnLivesValueChanged.InvokeSafe(Mathf.Min(value, MaxLives));
        }
    }

    public int Diamonds
    {
        get { return GetInt(eDataTypeInt.Diamonds); }
        set
        {
            SaveInt(eDataTypeInt.Diamonds, value);
            OnDiamondsValueChanged.InvokeSafe(Diamonds);
        }
    }

    public bool IsNoAds
    {
        get
        {
            return GetBool(eDataTypeInt.NoAds);
        }

        set
        {
            SaveBool(eDataTypeInt.NoAds, value);
            OnNoAdsValueChanged.InvokeSafe(value);
        }
    }

    public bool IsAllUnlocked
    {
        get
        {
            return GetBool(eDataTypeInt.IsAllUnlocked);
        }
        set
        {
            SaveBool(eDataTypeInt.IsAllUnlocked, value);
            OnIsAllUnlockedValueChanged.InvokeSafe(value);
        }
    }

    public bool IsMusicMuted
    {
        get { return GetBool(eDataTypeInt.IsMusicMuted); }
        set { SaveBool(eDataTypeInt.IsMusicMuted, value); }
    }

    public bool IsSFXMuted
    {
        get { return GetBool(eDataTypeInt.IsSFXMuted); }
        set { SaveBool(eDataTypeInt.IsSFXMuted, value); }
    }

    public bool IsVibrationSetForFirstTime
    {
        get { return GetBool(eDataTypeInt.IsVibrationSetForFirstTime); }
        set { SaveBool(eDataTypeInt.IsVibrationSetForFirstTime, value); }
    }

    public bool IsVibrationEnabled
    {
        get { return GetBool(eDataTypeInt.IsVibrationEnabled);}
        set { SaveBool(eDataTypeInt.IsVibrationEnabled, value); }
    }

    public bool IsFacebookSocialAutoLogin
    {
        get { return GetBool(eDataTypeInt.FacebookSocialAutoLogin); }
        set { SaveBool(eDataTypeInt.FacebookSocialAutoLogin, value); }
    }

    public bool IsSocialAutoLogin
    {
        get { return GetBool(eDataTypeInt.SocialAutoLogin); }
        set { SaveBool(eDataTypeInt.SocialAutoLogin, value); }
    }

    public bool UnlimitedLives
    {
        get { return GetBool(eDataTypeInt.UnlimitedLives); }
        set
        {
            SaveBool(eDataTypeInt.UnlimitedLives, value);
            OnLivesValueChanged.InvokeSafe(1);
        }
    }

    public int StrikesBest
    {
        get { return GetInt(eDataTypeInt.StrikesBest); }
        set
        {
            SaveInt(eDataTypeInt.StrikesBest, value);
            OnStrikesBestScoreValueChanged.InvokeSafe(value);
        }
    }

    public int PlayerRank
    {
        get { return GetInt(eDataTypeInt.PlayerRank); }
        set
        {
            SaveInt(eDataTypeInt.PlayerRank, value);
            OnPlayerRankValueChanged.InvokeSafe(value);
        }
    }
    
    public int TotalVideosWatched
    {
        get { return GetInt(eDataTypeInt.TotalVideosWatched); }
        set
        {
            SaveInt(eDataTypeInt.TotalVideosWatched, value);
        }
    }

    public string FacebookUserName
    {
        get { return GetString(eDataTypeString.FacebookUserName); }
        set { SaveString(eDataTypeString.FacebookUserName, value); }
    }
    
    public string GameCenterUserName
    {
        get { return GetString(eDataTypeString.GameCenterUserName); }
        set { SaveString(eDataTypeString.GameCenterUserName, value); }
    }

    public string GooglePlayUserName
    {
        get { return GetString(eDataTypeString.GooglePlayUserName); }
        set { SaveString(eDataTypeString.GooglePlayUserName, value); }
    }
    

    public bool IsNotificationAllowed
    {
        get
        {
            return GetBool(eDataTypeInt.IsNotificationAllowed);
        }

        set
        {
            SaveBool(eDataTypeInt.IsNotificationAllowed, value);
        }
    }
    public bool IsSocialDiamondsCollected
    {
        get
        {
            return GetBool(eDataTypeInt.SocialDiamondsCollected);
        }

        set
        {
            SaveBool(eDataTypeInt.SocialDiamondsCollected, value);
        }
    }

    public bool HasDoneTutorial
    {
        get { return GetBool(eDataTypeInt.HasDoneTutorial); }
        set { SaveBool(eDataTypeInt.HasDoneTutorial, value); }
    }
    
    public bool StartWithTutorial
    {
        get { return GetBool(eDataTypeInt.StartWithTutorial); }
        set { SaveBool(eDataTypeInt.StartWithTutorial, value); }
    }

    public bool IsRated
    {
        get { return GetBool(eDataTypeInt.IsRated); }
        set { SaveBool(eDataTypeInt.IsRated, value); }
    }

    public bool IsShowRateForbidden
    {
        get { return GetBool(eDataTypeInt.IsShowRateForbidden); }
        set { SaveBool(eDataTypeInt.IsShowRateForbidden, value); }
    }

    public bool IsAvatarHandPointingShown
    {
        get { return GetBool(eDataTypeInt.IsAvatarHandPointingShown); }
        set { SaveBool(eDataTypeInt.IsAvatarHandPointingShown, value); }
    }
    
    public string CurrentSocialUserName
    {
        get
        {
            string social = "None";
            if (FacebookUserName != "None" && FacebookUserName != string.Empty)
            {
                social = FacebookUserName;
            }
                
            if (GameCenterUserName != "None" && GameCenterUserName != string.Empty)
            {
                social = GameCenterUserName;
            }

            if (GooglePlayUserName != "None" && GooglePlayUserName != string.Empty)
            {
                social = GooglePlayUserName;
            }

            return social;
        }
    }
    
    public int TotalGameRounds
    {
        get
        {
            return m_TotalGameRounds;
        }
        set
        {
            m_TotalGameRounds = value;
        }
    }
    #endregion

    #region Unity CallBacks
    public override void Awake()
    {
        base.Awake();
        if (Instance != this)
        {
            return;
        }

        GameAnalytics.SetBuildAllPlatforms(Application.version);
        GameAnalytics.Initialize();
        
        Application.targetFrameRate = 60;
        CreateOrLoadDictionary();
        CurrentGameRounds = 0;
        GameLaunch++;

        if (!IsIntKeyExists(eDataTypeInt.IsVibrationEnabled))
        {
            // doing vibration default depending on OS
#if !UNITY_IOS && !UNITY_EDITOR
            IsVibrationEnabled = DefaultVibrationAndroid;
#else
            IsVibrationEnabled = DefaultVibrationIOS;
#endif
        }
    }

    private void Start()
    {
        // Analytics data-summary to identify each player from GameLaunch
        string summary =
            string.Format(
                "Social: (Fb: {0} GC: {1} GP: {2}) GameLaunch: {3} TotalGameRounds: {4} Diamonds: {5} StrikesBest: {6} IsNotificationAllowed: {7} TotalVideosWatched: {8} HasDoneTutorial:{9}",
                FacebookUserName, GameCenterUserName, GooglePlayUserName, GameLaunch, TotalGameRounds, Diamonds, StrikesBest, IsNotificationAllowed, TotalVideosWatched, HasDoneTutorial);

        GoogleAnalyticsV4.instance.LogEvent("GameLaunch-Summary", summary, "None", 0);
        AnalyticsEvent.GameStart();
    }

    public void CreateOrLoadDictionary()
    {
        try
        {
            foreach (eDataTypeInt dataType in Enum.GetValues(typeof(eDataTypeInt)))
            {
                if (!m_DataInt.ContainsKey(dataType))
                {
                    m_DataInt.Add(dataType, LoadInt(dataType));
                }
            }

            foreach (eDataTypeString dataType in Enum.GetValues(typeof(eDataTypeString)))
            {
                if (!m_DataString.ContainsKey(dataType))
                {
                    m_DataString.Add(dataType, LoadString(dataType));
                }
            }
            if (ES3.KeyExists("Avatars"))
            {
                m_Avatars = ES3.Load<Dictionary<string, bool>>("Avatars");
            }
        }
        catch (Exception e)
        {
            string errorMsg = string.Format("DataManager-CreateOrLoadDictionary - Error:{0}  Stack:{1}",
                e.Message, e.StackTrace);
            Debug.LogError(errorMsg);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-CreateOrLoadDictionary", errorMsg, 0);
        }
    }

    public override void OnSceneLoaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
    {
        base.OnSceneLoaded(i_Scene, i_LoadSceneMode);
        CurrentPins = 0;
        CurrentDiamonds = 0;
        CurrentStrikes = 0;
        m_WasNewHighScoreFired = false;
        loadSavedValuesOnSceneLoad();
    }

    private void loadSavedValuesOnSceneLoad()
    {
        SetPins(GetInt(eDataTypeInt.Pins));
        TotalGameRounds = GetInt(eDataTypeInt.TotalGameRounds);
    }
    #endregion

    #region Public

    /// <summary>
    /// Add diamonds to save dictionary.
    /// </summary>
    /// <param name="i_Value"></param>
    /// <param name="i_IncreaseCurrentDiamonds"></param>
    /// <param name="i_Save"></param>
    public void AddDiamonds(int i_Value, bool i_IncreaseCurrentDiamonds = false, bool i_Save = true)
    {
        if (!i_Save)
        {
            if (m_DataInt.ContainsKey(eDataTypeInt.Diamonds))
            {
                m_DataInt[eDataTypeInt.Diamonds] += i_Value;
            }
        }
        else
        {
            Diamonds += i_Value;
        }

        if (i_IncreaseCurrentDiamonds)
        {
            CurrentDiamonds += i_Value;
        }
    }

    /// <summary>
    /// Add pins to dictionary.
    /// </summary>
    /// <param name="i_Value"></param>
    public void AddPins(int i_Value)
    {
        m_Pins += i_Value;
        OnPinsValueChanged.InvokeSafe(m_Pins);
        CurrentPins += i_Value;
    }

    /// <summary>
    /// Set pins to dictionary.
    /// </summary>
    /// <param name="i_Value"></param>
    public void SetPins(int i_Value)
    {
        m_Pins = i_Value;
        OnPinsValueChanged.InvokeSafe(m_Pins);
    }

    /// <summary>
    /// Add Strikes to dictionary.
    /// </summary>
    /// <param name="i_Value"></param>
    public void AddLevels(int i_Value)
    {
        CurrentStrikes += i_Value;
        OnStrikesValueChanged.InvokeSafe(CurrentStrikes);

        if (IsStrikesHighScore())
        {
            if (!m_WasNewHighScoreFired && StrikesBest > 0)
            {
                m_WasNewHighScoreFired = true;
                OnStrikesBestHighScore.InvokeSafe(CurrentStrikes);
            }

            SaveInt(eDataTypeInt.StrikesBest, CurrentStrikes);
        }
    }

    /// <summary>
    /// Set Strikes to dictionary.
    /// </summary>
    /// <param name="i_Value"></param>
    public void SetLevels(int i_Value)
    {
        CurrentStrikes = i_Value;
        OnStrikesValueChanged.InvokeSafe(CurrentStrikes);
    }

    /// <summary>
    /// Returns true if score is a new HighScore
    /// </summary>
    /// <returns></returns>
    public bool IsStrikesHighScore()
    {
        return CurrentStrikes > StrikesBest;
    }

    public void TrySetStrikesHighScore()
    {
        // Prevent setting highscore after new highscore event fired
        if (IsStrikesHighScore() || m_WasNewHighScoreFired)
        {
            StrikesBest = CurrentStrikes;
            Debug.LogError(string.Format("New HIGHSCORE has been set: {0}", StrikesBest));
        }
    }

    public void OnGameOver()
    {
        CurrentGameRounds++;
        TotalGameRounds++;
        Save();
    }

    /// <summary>
    /// Save the dictionary.
    /// </summary>
    public void Save(bool i_SetHighScore = true)
    {
        if (i_SetHighScore)
        {
            TrySetStrikesHighScore();
        }
        Diamonds = Diamonds;
        SaveInt(eDataTypeInt.Pins, m_Pins);
        SaveInt(eDataTypeInt.TotalGameRounds, TotalGameRounds);
    }

    /// <summary>
    /// Save the gift time.
    /// </summary>
    /// <param name="i_Time"></param>
    public void SaveGiftTime(DateTime i_Time)
    {
        try
        {
            ES3.Save(k_Gift, i_Time);
        }
        catch (Exception e)
        {
            string errorMsg = string.Format("DataManager-SaveGiftTime - Error:{0}  Stack:{1}",
                e.Message, e.StackTrace);
            Debug.LogError(errorMsg);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-SaveGiftTime", errorMsg, 0);
            DeleteAll();
        }
    }

    /// <summary>
    /// Checks if timer passed + gift still not collected in memory
    /// </summary>
    /// <returns></returns>
    public bool IsGiftReadyButNotCollected()
    {
        DateTime giftTime = GetGiftTime();
        int timeDifferInSec = (int) (giftTime - DateTime.Now).TotalSeconds;
        return (timeDifferInSec <= 0);
    }

    /// <summary>
    /// Load last save gift time from memory
    /// </summary>
    /// <returns></returns>
    public DateTime GetGiftTime()
    {
        DateTime giftTime = DateTime.Now;
        try
        {
            if (ES3.KeyExists(k_Gift))
            {
                giftTime = ES3.Load<DateTime>(k_Gift);
            }
        }
        catch (Exception e)
        {
            string errorMsg = string.Format("DataManager-GetGiftTime - Error:{0}  Stack:{1}",
                e.Message, e.StackTrace);
            Debug.LogError(errorMsg);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-GetGiftTime", errorMsg, 0);
            DeleteAll();
        }
        return giftTime;
    }

    private int LoadInt(eDataTypeInt i_Data)
    {
        int value = 0;
        try
        {
            if (ES3.KeyExists(i_Data.ToString()))
            {
                value = ES3.Load<int>(i_Data.ToString());
            }
            else // Initial Value
            {
                if (i_Data == eDataTypeInt.Lives)
                {
                    value = InitialLives;
                }
            }
        }
        catch (Exception e)
        {
            string errorMsg = string.Format("DataManager-LoadInt - Error:{0}  Stack:{1}",
                e.Message, e.StackTrace);
            Debug.LogError(errorMsg);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-LoadInt", errorMsg, 0);
            DeleteAll();
        }
        return value;
    }

    private bool IsIntKeyExists(eDataTypeInt i_Data)
    {
        bool keyExists = false;
        try
        {
            keyExists = ES3.KeyExists(i_Data.ToString());
        }
        catch (Exception e)
        {
            string errorMsg = string.Format("DataManager-IsIntKeyExists - Error:{0}  Stack:{1}",
                e.Message, e.StackTrace);
            Debug.LogError(errorMsg);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-IsIntKeyExists", errorMsg, 0);
        }
        return keyExists;
    }
    
    public void SaveIntAdd(eDataTypeInt i_Data, int i_Value = 1)
    {
        SaveInt(i_Data, GetInt(i_Data) + i_Value);
    }
    
    public void SaveInt(eDataTypeInt i_Data, int i_Value)
    {
        try
        {
            ES3.Save(i_Data.ToString(), i_Value);
        }
        catch (Exception e)
        {
            string errorMsg = string.Format("DataManager-SaveInt - Error:{0}  Stack:{1}",
                e.Message, e.StackTrace);
            Debug.LogError(errorMsg);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-SaveInt", errorMsg, 0);
            DeleteAll();
        }

        m_DataInt[i_Data] = i_Value;
    }

    public int GetInt(eDataTypeInt i_eDataType, int i_Default = 0)
    {
        m_DummyInt = i_Default;
        bool exists = m_DataInt.TryGetValue(i_eDataType, out m_DummyInt);
        if (!exists)
        {
            Debug.LogError(string.Format("Can't get {0} data. Please check your code!!!", i_eDataType));
            m_DummyInt = i_Default;
        }

        return m_DummyInt;
    }

    private string LoadString(eDataTypeString i_Data)
    {
        string value = string.Empty;
        try
        {
            if (ES3.KeyExists(i_Data.ToString()))
            {
                value = ES3.Load<string>(i_Data.ToString());
            }
        }
        catch (Exception e)
        {
            string errorMsg = string.Format("DataManager-LoadString - Error:{0}  Stack:{1}",
                e.Message, e.StackTrace);
            Debug.LogError(errorMsg);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-LoadString", errorMsg, 0);
            DeleteAll();
        }
        return value;
    }

    public void SaveString(eDataTypeString i_Data, string i_Value)
    {
        try
        {
            ES3.Save(i_Data.ToString(), i_Value);
        }
        catch (Exception e)
        {
            string errorMsg = string.Format("DataManager-SaveString - Error:{0}  Stack:{1}",
                e.Message, e.StackTrace);
            Debug.LogError(errorMsg);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-SaveString", errorMsg, 0);
            DeleteAll();
        }

        m_DataString[i_Data] = i_Value;
    }

    public string GetString(eDataTypeString i_eDataType, string i_Default = "")
    {
        m_DummyString = i_Default;
        if (!m_DataString.TryGetValue(i_eDataType, out m_DummyString))
        {
            Debug.LogError(string.Format("Can't get {0} data. Please check your code!!!", i_eDataType));
            m_DummyString = i_Default;
        }

        if (m_DummyString == string.Empty && i_Default != string.Empty)
        {
            m_DummyString = i_Default;
        }

        return m_DummyString;
    }
    public void SaveUnique(string i_Name)
    {
        try
        {
            ES3.Save(i_Name, true);
        }
        catch (Exception e)
        {
            string errorMsg = string.Format("DataManager-SaveUnique - Error:{0}  Stack:{1}",
                e.Message, e.StackTrace);
            Debug.LogError(errorMsg);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-SaveUnique", errorMsg, 0);
            DeleteAll();
        }
    }

    public bool LoadUnique(string name)
    {
        bool result = false;
        try
        {
            if (ES3.KeyExists(name))
            {
                result = true;
            }
        }
        catch (Exception e)
        {
            string errorMsg = string.Format("DataManager-LoadUnique - Error:{0}  Stack:{1}",
                e.Message, e.StackTrace);
            Debug.LogError(errorMsg);
            GoogleAnalyticsV4.instance.LogEvent("Exception", "DataManager-LoadUnique", errorMsg, 0);
            DeleteAll();
        }
        return result;
    }

    public bool GetBool(eDataTypeInt i_eDataType, bool i_Default = false)
    {
        return GetInt(i_eDataType, i_Default.ToInt()).ToBoolean();
    }

    public void SaveBool(eDataTypeInt i_eDataType, bool i_Value)
    {
        SaveInt(i_eDataType, i_Value.ToInt());
    }
    #region Avatars

    /// <summary>
    /// Sets the avatar unlock.
    /// </summary>
    /// <param name="i_Name">Name.</param>
    /// <param name="i_Value">If set to <c>true</c> value.</param>
    public void SetAvatarUnlock(string i_Name, bool i_Value)
    {
        try
        {
            if (m_Avatars.ContainsKey(i_Name))
            {
                m_Avatars[i_Name] = i_Value;
            }
            else
            {
                m_Avatars.Add(i_Name, i_Value);
            }
            
            ES3.Save<Dictionary<string, bool>>("Avatars", m_Avatars);
        }
        catch (Exception e)
        {
            e.Process("DataManager", "SetAvatarUnlock");
        }
    }

    /// <summary>
    /// Determines whether this instance is avatar unlocked.
    /// </summary>
    /// <returns><c>true</c> if this instance is avatar unlocked; otherwise, <c>false</c>.</returns>
    /// <param name="i_Name">Name.</param>
    public bool IsAvatarUnlocked(string i_Name)
    {
        bool unlocked = false;
        if (m_Avatars.ContainsKey(i_Name))
        {
            unlocked = m_Avatars[i_Name];
        }
        return unlocked;
    }
    #endregion

    public eDataTypeInt[] GetDataTypesInt()
    {
        return m_DataInt.Keys.ToArray();
    }

    public eDataTypeString[] GetDataTypesString()
    {
        return m_DataString.Keys.ToArray();
    }

    public string[] GetAvatars()
    {
        return m_Avatars.Keys.ToArray();
    }

    /// <summary>
    /// Clear the dictionary.
    /// </summary>
    public void Clear()
    {
        m_DataInt.Clear();
        m_DataString.Clear();
        CreateOrLoadDictionary();
    }

    /// <summary>
    /// Clear all data.
    /// </summary>
    public void DeleteAll()
    {
        DirectoryInfo baseDir = new DirectoryInfo(Application.persistentDataPath);
        foreach (System.IO.FileInfo file in baseDir.GetFiles())
        {
            file.Delete();
        }

        foreach (System.IO.DirectoryInfo dir in baseDir.GetDirectories())
        {
            dir.Delete(true);
        }
        PlayerPrefs.DeleteAll();

        m_DataInt.Clear();
        m_DataString.Clear();
        if (!m_DidTryToRecreate)
        {
            m_DidTryToRecreate = true;
            CreateOrLoadDictionary();
        }
    }
    #endregion

}
