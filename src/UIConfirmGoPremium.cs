/*
 * Confirms going premium: it unpauses time, sends the premium request and then loads the main_menu
 * scene.
 */
using UnityEngine;

public class UIConfirmGoPremium: MonoBehaviour
{
    public void Confirm()
    {
        Time.timeScale = 1f;

        UIMainMenuManager.GoPremiumRequest();

        SceneLoadingManager.LoadScene("main_menu");
    }
}
