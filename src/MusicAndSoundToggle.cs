/*
 * Settings panel that shows on/off indicators for music, sound effects and vibration, and forwards
 * toggle changes to the sound manager or stored data.
 */
using UnityEngine;

public class MusicAndSoundToggle : MonoBehaviour
{
    #region PublicFields

    public GameObject MusicOn;
    public GameObject MusicOff;
    public GameObject SFXOn;
    public GameObject SFXOff;
    public GameObject VibrationOn;
    public GameObject VibrationOff;
    #endregion

    #region PublicMethods

    /// <summary>
    /// Each on/off pair gets opposite states from the stored flags. They are refreshed only when
    /// the panel is enabled, not after a toggle.
    /// </summary>
    private void OnEnable()
    {
        MusicOn.SetActive(!Singleton<DataManager>.Instance.IsMusicMuted);
        MusicOff.SetActive(Singleton<DataManager>.Instance.IsMusicMuted);
        SFXOn.SetActive(!Singleton<DataManager>.Instance.IsSFXMuted);
        SFXOff.SetActive(Singleton<DataManager>.Instance.IsSFXMuted);
        VibrationOn.SetActive(Singleton<DataManager>.Instance.IsVibrationEnabled);
        VibrationOff.SetActive(!Singleton<DataManager>.Instance.IsVibrationEnabled);
    }

    public void SetMusicMute(bool i_Value)
    {
        Singleton<SoundManager>.Instance.SetMusicMute(i_Value, true);
    }

    public void SetSFXMute(bool i_Value)
    {
        Singleton<SoundManager>.Instance.SetSFXMute(i_Value, true);
    }

    public void SetVibrationState(bool i_Enabled)
    {
        // Vibration is written straight to stored data and logged to analytics, unlike music and
        // SFX, which go through the sound manager.
        Singleton<DataManager>.Instance.IsVibrationEnabled = i_Enabled;
        GoogleAnalyticsV4.instance.LogEvent("Vibration (HapticFeedback)", i_Enabled.ToString(), "None", 0);
    }

    #endregion
}
