using UnityEngine;

/// <summary>
/// Music, sound and ambient volumes, each either at its maximum (on) or at the floor (off), saved
/// under "musicVolume", "soundVolume" and "ambientVolume". UISoundManager shows a channel as on
/// when its saved volume equals the maximum exactly.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	/// <summary>
	/// On levels of music, sound and ambient, in decibels as a mixer takes them.
	/// </summary>
	public float maxM = 0f;
	public float maxS = 0f;
	public float maxA = 0f;

	/// <summary>
	/// The off level, a mixer's silence.
	/// </summary>
	private const float MinVolume = -80f;

	private float _musicVolume;
	private float _soundVolume;
	private float _ambientVolume;

	protected override void Awake()
	{
		base.Awake();

		_musicVolume = PlayerPrefs.GetFloat("musicVolume", maxM);
		_soundVolume = PlayerPrefs.GetFloat("soundVolume", maxS);
		_ambientVolume = PlayerPrefs.GetFloat("ambientVolume", maxA);
	}

	/// <summary>
	/// Each toggle switches its channel between the maximum and the floor and returns true when it
	/// is now on. The change is saved by SaveMixerVolumes.
	/// </summary>
	public bool ToggleMusicVolume()
	{
		_musicVolume = _musicVolume == maxM ? MinVolume : maxM;

		return _musicVolume == maxM;
	}

	public bool ToggleSoundVolume()
	{
		_soundVolume = _soundVolume == maxS ? MinVolume : maxS;

		return _soundVolume == maxS;
	}

	public bool ToggleAmbientVolume()
	{
		_ambientVolume = _ambientVolume == maxA ? MinVolume : maxA;

		return _ambientVolume == maxA;
	}

	public void SaveMixerVolumes()
	{
		PlayerPrefs.SetFloat("musicVolume", _musicVolume);
		PlayerPrefs.SetFloat("soundVolume", _soundVolume);
		PlayerPrefs.SetFloat("ambientVolume", _ambientVolume);
	}
}
