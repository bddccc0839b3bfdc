/*
 * Updates the player-mesh store buttons for the selected mesh: play or locked-play depending on
 * purchase, and one of two buy buttons shown only while unpurchased.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerMeshStore : Singleton<UIPlayerMeshStore>
{
    [SerializeField]
    private PlayerMeshStore playerMeshStore;

	[SerializeField]
	private GameObject _buyPlayerMeshButton;

	[SerializeField]
	private GameObject _buy2PlayerMeshButton;

	[SerializeField]
	private GameObject _purchasePlayerMeshPopup;

	[SerializeField]
	private GameObject _playButton;

	[SerializeField]
	private GameObject _playButtonUnpurchasedPlayerMesh;

	private Text _buyPlayerMeshButtonCostText;

	protected override void Awake()
	{
		base.Awake();

		// Cached once so Init can write the price without searching children on each call.
		_buyPlayerMeshButtonCostText = _buyPlayerMeshButton.GetComponentInChildren<Text>();
	}

	public void Init(bool purchased, int cost)
	{
		_playButton.SetActive(purchased);

		_playButtonUnpurchasedPlayerMesh.SetActive(!purchased);

        // Mesh index 1 uses the second buy button and no price text is written for it; every other
        // index shows the cost on the first button.
        if (playerMeshStore._selectedPlayerMeshIndex == 1)
        {
            _buyPlayerMeshButton.SetActive(false);

            _buy2PlayerMeshButton.SetActive(!purchased);
        }
        else
        {
            _buy2PlayerMeshButton.SetActive(false);

            _buyPlayerMeshButton.SetActive(!purchased);

            _buyPlayerMeshButtonCostText.text = cost.ToString();
        }
	}

	public void ShowPurchasePlayerMeshPopup()
	{
		_purchasePlayerMeshPopup.SetActive(true);
	}
}
