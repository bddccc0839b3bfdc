/*
 * Shows on or off sprites for the music, sound and ambient toggles. Awake sets each from the
 * volume saved in PlayerPrefs, and each click asks SoundManager to flip that channel and shows the
 * state it returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image plus the two sprites one audio toggle switches between.
/// </summary>
[Serializable]
public class ToggleAudio
{
	[SerializeField]
	private Image _image;

	[SerializeField]
	private Sprite _enabledSprite;

	[SerializeField]
    private Sprite _disabledSprite;

	public Image Image
	{
		get { return _image; }
	}

	public Sprite EnabledSprite
	{
		get { return _enabledSprite; }
	}

	public Sprite DisabledSprite
	{
		get { return _disabledSprite; }
	}
}


public class UISoundManager : Singleton<UISoundManager>
{
	#region Private Variables

	[SerializeField]
	private ToggleAudio _music;

	[SerializeField]
	private ToggleAudio _sound;

	[SerializeField]
	private ToggleAudio _ambient;

	#endregion

	#region Public Events

	#endregion

	#region Protected

	#endregion

	#region Private Methods

	protected override void Awake()
	{
		base.Awake();

		InitToggles();
	}

	private void InitToggles()
	{
		// A toggle shows enabled only when the saved volume equals SoundManager's maximum exactly;
		// a missing key falls back to the maximum and reads as enabled. SoundManager.Instance must
		// already exist during this Awake.
		_music.Image.sprite = PlayerPrefs.GetFloat("musicVolume", SoundManager.Instance.maxM) == SoundManager.Instance.maxM ? _music.EnabledSprite : _music.DisabledSprite;

		_sound.Image.sprite = PlayerPrefs.GetFloat("soundVolume", SoundManager.Instance.maxS) == SoundManager.Instance.maxS ? _sound.EnabledSprite : _sound.DisabledSprite;

		_ambient.Image.sprite = PlayerPrefs.GetFloat("ambientVolume", SoundManager.Instance.maxA) == SoundManager.Instance.maxA ? _ambient.EnabledSprite : _ambient.DisabledSprite;
	}

	#endregion

	#region Protected Methods

	#endregion

	#region Public Methods

	public void OnMusicToggleClick()
	{
		// A true result shows the enabled sprite, false the disabled one.
		bool enabled = SoundManager.Instance.ToggleMusicVolume();

		_music.Image.sprite = enabled ? _music.EnabledSprite : _music.DisabledSprite;
	}

	public void OnSoundToggleClick()
	{
		bool enabled = SoundManager.Instance.ToggleSoundVolume();

		_sound.Image.sprite = enabled ? _sound.EnabledSprite : _sound.DisabledSprite;
	}

	public void OnAmbientToggleClick()
	{
		bool enabled = SoundManager.Instance.ToggleAmbientVolume();

		_ambient.Image.sprite = enabled ? _ambient.EnabledSprite : _ambient.DisabledSprite;
	}

	#endregion
}
