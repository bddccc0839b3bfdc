/*
 * Opens the premium reward popup whenever a premium purchase is reported while this component is
 * enabled, and OnOk closes it.
 */
using UnityEngine;

public class UIPremiumRewardPopup : MonoBehaviour
{
	[SerializeField]
	private GameObject _popup;

	private void OnEnable()
	{
		PremiumManager.OnPremiumPurchased += OnPremiumPurchased;
	}

	private void OnDisable()
	{
		PremiumManager.OnPremiumPurchased -= OnPremiumPurchased;
	}

	public void OnOk()
	{
		_popup.SetActive(false);
	}

	private void OnPremiumPurchased(PremiumPurchasedArgs premiumPurchasedArgs)
	{
		_popup.SetActive(true);
	}
}
