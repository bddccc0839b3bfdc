/*
 * Shows or hides the not-enough-runes panel through the singleton instance; Toggle passes its flag
 * straight to SetActive.
 */
using UnityEngine;

public class UINotEnoughRunes : Singleton<UINotEnoughRunes>
{
	#region Private Variables

	[SerializeField]
	private GameObject _notEnoughRunes;

	#endregion

	#region Public Events

	#endregion

	#region Protected

	#endregion

	#region Private Methods

	#endregion

	#region Protected Methods

	#endregion

	#region Public Methods

	public void Toggle(bool active)
	{
		_notEnoughRunes.SetActive(active);
	}

	#endregion
}
