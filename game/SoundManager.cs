/*
 * Plays sound effects and music by index and applies persisted volume settings. Awake takes the
 * first instance as the static singleton kept across scene loads. It then adds one AudioSource per
 * clip, with music sources looping, and restores the settings from PlayerPrefs through the
 * property setters so every source receives them. SFX and music volumes are set on each source,
 * while master volume and mute go to AudioListener.volume. Indexes are positions in SFXSounds or
 * MusicSounds.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip[] SFXSounds;
    public AudioClip[] MusicSounds;
    AudioSource[] sfxsource;
    AudioSource[] musics;

    private static SoundManager _refrence = null;
    public static SoundManager main { get { return _refrence; } }
	
	public static SoundManager getSingleton()
	{
		return _refrence;
	}

	float _sfx = 1, _music = 1, _master = 1;
	bool _mute = false;


	public float MasterVolume { get { return _master; } set { _master = value; _updateMasterVolume(); } }
	public float SFXVolume { get { return _sfx; } set { _sfx = value; _updateSFXVolume(); } }
	public float MusicVolume { get { return _music; } set { _music = value; _updateMusicVolume(); } }
	public bool Mute { get { return _mute; } set { _mute = value; _updateMute(); } }

    public void PlaySFXSound(int index)
    {
        PlaySFXSound(index,false);
    }
    public void PlaySFXSound(int index, bool loop)
    {
        // The loop flag is set on each play and stays on the source until the next PlaySFXSound.
        sfxsource[index].loop = loop;
        sfxsource[index].Play();
    }
    public bool isPlayingSFX(int index)
    {
        return sfxsource[index].isPlaying;
    }
    public AudioSource SFXSound(int index)
    {
        return this.sfxsource[index];
    }
    public void PlaySFXOneShot(int index)
    {
        // PlayOneShot can overlap earlier plays on the same source, whereas Play restarts the
        // source's clip.
        sfxsource[index].PlayOneShot(SFXSounds[index]);
    }
    public void StopSFXSound(int index)
    {
        sfxsource[index].Stop();
    }
    public void StopSFXSounds()
    {
        for (int i = 0; i < sfxsource.Length; i++)
        {
            sfxsource[i].Stop();
        }
    }
    /// <summary>
    /// Stops only the sources whose loop flag was last set to true by PlaySFXSound.
    /// </summary>
    public void StopLoopSounds()
    {
        for (int i = 0; i < sfxsource.Length; i++)
        {
            if (sfxsource[i].loop)
            {
                sfxsource[i].Stop();
            }
        }
    }
    public void PlayMusic(int index)
    {
        // The guard keeps repeated calls from restarting a track that is already playing.
        if (musics[index].isPlaying == false)
        {
            musics[index].Play();
        }
    }
    public void StopMusic(int index)
    {
        musics[index].Stop();
    }
    public void SetPitch(int index, float value)
    {
        sfxsource[index].pitch = value;
    }

	public void SaveSoundSettings()
	{
		PlayerPrefs.SetFloat("MasterVolume", this._master);
		PlayerPrefs.SetFloat("SFXVolume", this._sfx);
		PlayerPrefs.SetFloat("MusicVolume", this._music);
		// Mute is stored as 1 or 0, the form Awake reads back.
		PlayerPrefs.SetInt("Mute", this._mute?1:0);
	}

    void Awake()
    {
        if (_refrence == null)
        {
            // A later instance logs an error but still builds its own sources, and main keeps
            // returning the first instance.
            DontDestroyOnLoad(this);
            _refrence = this;
        }
        else
        {
            Debug.LogError("Multiply refrences for singleton class SoundManager not allowed!");
        }

        sfxsource = new AudioSource[this.SFXSounds.Length];
        for (int i = 0; i < sfxsource.Length; i++)
        {
            sfxsource[i] = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            sfxsource[i].playOnAwake = false;
            sfxsource[i].clip = SFXSounds[i];

        }

        musics = new AudioSource[this.MusicSounds.Length];
        for (int i = 0; i < musics.Length; i++)
        {
            musics[i] = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            musics[i].playOnAwake = false;
            musics[i].clip = MusicSounds[i];
            musics[i].loop = true;
        }

		// Missing keys fall back to full volume and unmuted. Mute is assigned last, so its setter
		// applies the final listener volume.
		MasterVolume = PlayerPrefs.GetFloat("MasterVolume",1);
		SFXVolume = PlayerPrefs.GetFloat("SFXVolume",1);
		MusicVolume = PlayerPrefs.GetFloat("MusicVolume",1);
		Mute = PlayerPrefs.GetInt("Mute",0) == 1;
    }

	/// <summary>
	/// Master and mute share AudioListener.volume: muted it is 0, else the master volume.
	/// </summary>
	void _updateMute()
	{
		if( this._mute )
		{
			AudioListener.volume = 0;
		}
		else
		{
			// Example: master 0.5 gives a listener volume of 0.5 when unmuted and 0 when muted.
			AudioListener.volume = this._master;
		}
	}
	void _updateMusicVolume()
	{
		for (int i = 0; i < musics.Length; i++)
		{
			musics[i].volume = this._music;
		}
	}
	void _updateSFXVolume()
	{
		for (int i = 0; i < sfxsource.Length; i++)
		{
			sfxsource[i].volume = this._sfx;
		}
	}
	void _updateMasterVolume()
	{
		// While muted the listener stays silent; the new master volume applies on unmute.
		_updateMute();
	}
}
