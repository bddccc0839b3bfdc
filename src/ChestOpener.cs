using UnityEngine;

public class ChestOpener : MonoBehaviour {
    private GrabBox _grabBox;
    private Coroutine _inChestOpenAllowedZoneCoroutine;

    private void Awake() {
        _grabBox = GetComponentInChildren<GrabBox>();
    }

    private void OnTriggerEnter() {
        _inChestOpenAllowedZoneCoroutine = StartCoroutine(InChestOpenAllowedZone());
    }

    /// <summary>
    /// A null handle means no zone coroutine is tracked, so there is nothing to stop.
    /// </summary>
    public void OnTriggerExit(Collider other) {
        if (_inChestOpenAllowedZoneCoroutine != null) {
            StopCoroutine(_inChestOpenAllowedZoneCoroutine);
        }
    }

    /// <summary>
    /// Polls once per frame while the player stays in the trigger zone. Clearing the handle after a
    /// grab does not stop the loop, so later grabs still open things.
    /// </summary>
    private System.Collections.IEnumerator InChestOpenAllowedZone() {
        while (true) {
            yield return null;

            // Only a grab pressed while the grab box holds a target does anything. Chest is
            // checked first, then BonusChestController, then RuneObelisk, so only one of them gets
            // opened.
            if (Singleton<PlayerInput>.Instance.GrabButtonDown && _grabBox.Chest != null) {
                if (_grabBox.Chest.GetComponent<Chest>() != null) {
                    _grabBox.Chest.GetComponent<Chest>().Open();
                }
                else if (_grabBox.Chest.GetComponent<BonusChestController>() != null) {
                    _grabBox.Chest.GetComponent<BonusChestController>().Open();
                }
                else if (_grabBox.Chest.GetComponent<RuneObelisk>() != null) {
                    _grabBox.Chest.GetComponent<RuneObelisk>().Open();
                }

                _inChestOpenAllowedZoneCoroutine = null;
            }
        }
    }
}
