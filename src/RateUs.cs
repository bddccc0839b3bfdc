using System;
using UnityEngine;

/// <summary>
/// Shows the rate prompt when its scene starts, until the player rates or closes it for good;
/// Later puts it off for a day. UIRateUs hides the prompt and hands each choice here.
/// </summary>
public class RateUs : Singleton<RateUs>
{
	/// <summary>
	/// The game's store page.
	/// </summary>
	[SerializeField]
	private string _storeUrl;

	[SerializeField]
	private int _laterDays = 1;

	/// <summary>
	/// 1 once the player has rated or closed the prompt; it is not shown again.
	/// </summary>
	private const string RateUsDonePlayerPrefsKey = "RateUsDone";
	/// <summary>
	/// DateTime.ToBinary as a string: the prompt waits until then after Later.
	/// </summary>
	private const string RateUsAskDateTimePlayerPrefsKey = "RateUsAskDateTime";

	private void Start()
	{
		if (PlayerPrefs.GetInt(RateUsDonePlayerPrefsKey, 0) == 1)
		{
			return;
		}

		if (PlayerPrefs.HasKey(RateUsAskDateTimePlayerPrefsKey)
			&& DateTime.Now < DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(RateUsAskDateTimePlayerPrefsKey))))
		{
			return;
		}

		UIRateUs.Instance.Toogle(true);
	}

	public void Rate()
	{
		PlayerPrefs.SetInt(RateUsDonePlayerPrefsKey, 1);

		Application.OpenURL(_storeUrl);
	}

	public void Later()
	{
		PlayerPrefs.SetString(RateUsAskDateTimePlayerPrefsKey, DateTime.Now.AddDays(_laterDays).ToBinary().ToString());
	}

	public void Close()
	{
		PlayerPrefs.SetInt(RateUsDonePlayerPrefsKey, 1);
	}
}
