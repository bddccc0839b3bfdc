/*
 * On Start, shows the active scene's name in the Text component on this same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DebugSceneName : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Text>().text = SceneManager.GetActiveScene().name;
    }
}
