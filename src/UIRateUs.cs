/*
 * Each popup button hides the popup first and then forwards the choice, close, later or rate, to
 * RateUs.
 */
using UnityEngine;

public class UIRateUs : Singleton<UIRateUs>
{
	[SerializeField]
	private GameObject _popup;

	public void Toogle(bool active)
	{
		_popup.SetActive(active);
	}

	public void Close()
	{
		Toogle(false);

		RateUs.Instance.Close();
	}

	public void Later()
	{
		Toogle(false);

		RateUs.Instance.Later();
	}

	public void Rate()
	{
		Toogle(false);

		RateUs.Instance.Rate();
	}
}
