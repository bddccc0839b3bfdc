using UnityEngine.SceneManagement;

/// <summary>
/// The one entry point the game uses to change scenes.
/// </summary>
public static class SceneLoadingManager
{
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
