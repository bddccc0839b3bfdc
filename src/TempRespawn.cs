/*
 * Calls the HUD manager's TEMPRespawn every time this component is enabled.
 */
using UnityEngine;

public class TempRespawn : MonoBehaviour
{
    private void OnEnable() {
        Singleton < HUDUIManager >.Instance.TEMPRespawn();
    }
}
