/*
 * Passes a scene name straight to SceneLoadingManager.LoadScene; the level map calls it when
 * Escape is pressed.
 */
using UnityEngine;

public class LoadingSceneManagerSelector : MonoBehaviour
{
    public void LoadLevel(string levelName)
    {
        SceneLoadingManager.LoadScene(levelName);
    }
}
