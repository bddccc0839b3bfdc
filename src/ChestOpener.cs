using UnityEngine;

public class ChestOpener : MonoBehaviour {
    private GrabBox _grabBox;
    private Coroutine _inChestOpenAllowedZoneCoroutine;

    private void Awake() {
        _grabBox = GetComponentInChildren<GrabBox>();
    }

    private void OnTriggerEnter() {
        if (_inChestOpenAllowedZoneCoroutine == null) {
            _inChestOpenAllowedZoneCoroutine = StartCoroutine(InChestOpenAllowedZone());
        }
    }

    /// <summary>
    /// A null handle means no zone coroutine is tracked, so there is nothing to stop. Leaving another
    /// trigger while the grab box still holds a chest keeps the loop.
    /// </summary>
    public void OnTriggerExit(Collider other) {
        if (_inChestOpenAllowedZoneCoroutine != null && (_grabBox.Chest == null || _grabBox.Chest == other.gameObject)) {
            StopCoroutine(_inChestOpenAllowedZoneCoroutine);
            _inChestOpenAllowedZoneCoroutine = null;
        }
    }

    /// <summary>
    /// Polls once per frame while the player stays in the trigger zone. It keeps running after a
    /// grab, so a later grab in the zone (e.g. once a key is got) still opens things.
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
            }
        }
    }
}
