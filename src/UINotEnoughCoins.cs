/*
 * Shows or hides the not-enough-coins panel through the singleton instance; Toggle passes its flag
 * straight to SetActive.
 */
using UnityEngine;

public class UINotEnoughCoins : Singleton<UINotEnoughCoins>
{
	#region Private Variables

	[SerializeField]
	private GameObject _notEnoughCoins;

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
		_notEnoughCoins.SetActive(active);
	}

	#endregion
}
