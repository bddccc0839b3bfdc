/*
 * Holds the shared purchase popup and its buy button, which callers reach through BuyButton to
 * attach their own click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPurchasePopup : Singleton<UIPurchasePopup>
{
    [SerializeField]
    private GameObject _purchasePopup;

    [SerializeField]
    private Button _buyButton;

	public Button BuyButton
	{
		get { return _buyButton; }
	}

    private void OnEnable()
    {
        WeaponManager.OnWeaponPurchased += OnPurchased;

        UIStore.OnPurchased += OnPurchased;
    }

    private void OnDisable()
    {
        WeaponManager.OnWeaponPurchased -= OnPurchased;

        UIStore.OnPurchased -= OnPurchased;
    }

	public void Toggle(bool active)
	{
		_purchasePopup.SetActive(active);
	}

    private void OnPurchased()
    {
        // Clearing listeners after a weapon or store purchase keeps an earlier purchase's handler
        // from running on the next buy click.
        _buyButton.onClick.RemoveAllListeners();

        Toggle(false);
    }
}
