/*
 * Grants lives on a wall-clock schedule that survives restarts by saving the next deadline as a
 * string in DataManager. Start restores a saved deadline. StartTimer arms the timer when lives are
 * at or below LivesToStartTimer. Update adds LivesToAdd each time the deadline passes and chains
 * the next deadline, and every five seconds it clears the timer once lives reach LivesToStopTimer.
 * GetTimeString formats the remaining time for display.
 */
using System;
using UnityEngine;

public class LivesTimer : Singleton<LivesTimer>
{
    [EasyEditor.ReadOnly]
    [SerializeField]
    DateTime m_TimeToCheck;

    [EasyEditor.ReadOnly]
    [SerializeField]
    bool m_CheckTime;

    public int SecondsUntilNewLife = 5;
    public int LivesToStopTimer = 5;
    public int LivesToAdd = 1;
    public int LivesToStartTimer;

    float m_deltaTimeCounter;

    // Use this for initialization
    void Start()
    {
        // An empty saved string means no deadline is pending.
        if (Singleton<DataManager>.Instance.GetString(eDataTypeString.TimeToNewLife, string.Empty) != string.Empty)
        {
            m_TimeToCheck = DateTime.Parse(Singleton<DataManager>.Instance.GetString(eDataTypeString.TimeToNewLife, string.Empty));
            m_CheckTime = true;
        }
    }

    public void StartTimer()
    {
        if (!m_CheckTime)
        {
            AddTime();
        }
    }

    [ContextMenu("AddTime")]
    void AddTime()
    {
        // Once the timer is running, every call pushes the deadline forward. Before that, it
        // starts only when lives are at or below LivesToStartTimer.
        if (!m_CheckTime && Singleton<DataManager>.Instance.Lives <= LivesToStartTimer ||
            m_CheckTime
           )
        {
            m_CheckTime = true;

            if (Singleton<DataManager>.Instance.GetString(eDataTypeString.TimeToNewLife, string.Empty) == string.Empty)
            {
                // With nothing saved, the deadline counts from now. Otherwise it counts from the
                // previous saved deadline, so a deadline T becomes T plus SecondsUntilNewLife and
                // time spent away still counts.
                m_TimeToCheck = DateTime.Now.AddSeconds(SecondsUntilNewLife);
            }
            else
            {
                m_TimeToCheck = DateTime.Parse(Singleton<DataManager>.Instance.GetString(eDataTypeString.TimeToNewLife, string.Empty))
                                        .AddSeconds(SecondsUntilNewLife);
            }
            // Saved with the default DateTime string format and read back with DateTime.Parse in
            // Start and above.
            Singleton<DataManager>.Instance.SaveString(eDataTypeString.TimeToNewLife, m_TimeToCheck.ToString());
        }
    }

    // Update is called once per frame
    void Update()
    {
        m_deltaTimeCounter += Time.deltaTime;

        // Only every 5 seconds: at or above LivesToStopTimer the saved deadline is cleared and the
        // timer stops.
        if (m_deltaTimeCounter >= 5)
        {
            m_deltaTimeCounter = 0;

            if (Singleton<DataManager>.Instance.Lives >= LivesToStopTimer)
            {
                Singleton<DataManager>.Instance.SaveString(eDataTypeString.TimeToNewLife, string.Empty);
                m_CheckTime = false;
            }
        }

        if (!m_CheckTime)
            return;

        // Adds lives at most once per frame. When several intervals passed while away, the chained
        // deadlines catch up one per frame.
        if (DateTime.Now > m_TimeToCheck && Singleton<DataManager>.Instance.Lives < LivesToStopTimer)
        {
            Singleton<DataManager>.Instance.Lives += LivesToAdd;
            AddTime();
        }
    }

    public string GetTimeString()
    {
        if (!m_CheckTime)
            return string.Empty;

        // Only the minutes and seconds components are shown, so 1 h 2 m 5 s displays as 02:05.
        TimeSpan ts = m_TimeToCheck - DateTime.Now;

        return GetTwoDigitString(ts.Minutes) + ":" + GetTwoDigitString(ts.Seconds);
    }

    string GetTwoDigitString(int i_Value)
    {
        // Pads single digits, so 7 becomes 07.
        if (i_Value < 10)
            return "0" + i_Value;

        return i_Value.ToString();
    }
}
