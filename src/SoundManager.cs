/*
 * Owns the music source and three SFX audio sources, plays one-shot clips for game events, and
 * applies mute settings stored in DataManager. The saved mute flags are applied at Start and again
 * whenever the app regains focus. Losing focus mutes everything without saving, so the saved
 * choice comes back on return.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    [Header ("Audio Sources")] 
    public AudioSource MusicSource; 
    public AudioSource SFXGameAudioSource; 
    public AudioSource SFXUIAudioSource; 
    public AudioSource SFXTauntAudioSource;
    
    [Header("Clips")]
    public AudioClip BowlingHitAboveThreeSFX;
    public AudioClip BowlingHitBelowEqualThreeSFX;
    public AudioClip DiamondPickupSFX;
    public AudioClip UIClickSFX;
    public AudioClip[ ] WOWTaunt;
    public AudioClip[ ] LoseTaunt;
    public AudioClip HighScoreSFX;

	bool m_PrevMusicMuteState;
	bool m_PrevSFXMuteState;

    public override void Awake ()
    {
        base.Awake();

        if (MusicSource == null || 
            SFXGameAudioSource == null || 
            SFXUIAudioSource == null || 
            SFXTauntAudioSource == null)
        {
            Debug.LogError("SoundManager Error, please set your sound references");
        }
    }

	void Start ()
    {
		SetMusicAndSoundMuteToSavedData(); 
	}

	#region Music
	public void SetMusicMute(bool i_IsMute, bool i_Save = true)
	{
		m_PrevMusicMuteState = MusicSource.mute;
		MusicSource.mute = i_IsMute;

        if (i_Save == true)
        {
            Singleton<DataManager>.Instance.IsMusicMuted = i_IsMute;
        }
	}

	public void SetMusicAndSoundMuteToSavedData()
	{
		// Passing true writes back the values just read, which leaves the stored flags unchanged.
		SetMusicMute(Singleton<DataManager>.Instance.IsMusicMuted, true);
		SetSFXMute(Singleton<DataManager>.Instance.IsSFXMuted, true);
	}
	#endregion

	#region SFX
	public void SetSFXMute(bool i_IsMute, bool i_Save = true)
	{
		m_PrevSFXMuteState = SFXUIAudioSource.mute;
		// One flag controls all three SFX sources, but only the UI source's previous state is
		// recorded.
		SFXGameAudioSource.mute = SFXUIAudioSource.mute = SFXTauntAudioSource.mute = i_IsMute;

        if (i_Save == true)
        {
            Singleton<DataManager>.Instance.IsSFXMuted = i_IsMute;
        }
	}

	public void PlayPinHitSound (int i_NumberOfPins)
	{
		// Four or more pins use the above-three clip; three or fewer, including zero, use the
		// other clip.
		if (i_NumberOfPins > 3)
		{
			SFXGameAudioSource.PlayOneShot (BowlingHitAboveThreeSFX);
		}
		else
		{
			SFXGameAudioSource.PlayOneShot (BowlingHitBelowEqualThreeSFX);
		}
	}

	public void PlayDiamondPickupSound ()
	{
		SFXGameAudioSource.PlayOneShot (DiamondPickupSFX, 1);
	}

	public void PlayUIClickSound ()
	{
		SFXUIAudioSource.PlayOneShot (UIClickSFX);
	}

	public void PlayWowTauntSound ()
	{
		playTauntSound ( WOWTaunt );
	}

	public void PlayLoseTauntSound ()
	{
		playTauntSound ( LoseTaunt );
	}
	
	void playTauntSound (AudioClip[ ] i_Clip)
	{
		// An empty array plays nothing, and if the randomly picked slot is null the call stays
		// silent.
		if (i_Clip.Length > 0)
		{
			AudioClip clip = i_Clip [ Random.Range( 0, i_Clip.Length ) ];

			if (clip != null)
			{
				SFXTauntAudioSource.PlayOneShot (clip);
			}
		}
	}

	public void PlayHighScoreSound ()
	{
		SFXTauntAudioSource.PlayOneShot (HighScoreSFX);
	}
	
	#endregion

	void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			// Passing false keeps the user's saved preference unchanged while the app is in the
			// background.
			SetMusicMute(true, false);
			SetSFXMute(true, false);
		}
		else
		{
			SetMusicAndSoundMuteToSavedData(); 
		}
	}
}
