/*
 * Debug actions: add currency, mark levels up to levelToOpen as completed with their goal results,
 * or wipe all saved data and return to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheatButton : MonoBehaviour
{
    public int levelToOpen;

    public void CheatGold()
    {
        Singleton<Inventory>.Instance.Coins += 10000;
        Singleton<Inventory>.Instance.Runes += 200;
    }

    public void CheatLVL()
    {
        // Only raises the saved map position, never lowers it.
        if (PlayerPrefs.GetInt("CurrentLevelMapPositionIndex", 0) < levelToOpen)
            PlayerPrefs.SetInt("CurrentLevelMapPositionIndex", levelToOpen);
        // Writes results for levels 0 through levelToOpen - 1. LevelManager.KillGoals must have at
        // least levelToOpen entries.
        for (int i = 0; i < levelToOpen; i++)
        {
            PlayerPrefs.SetInt(string.Format("LevelResults.{0}.CoinsResult", i), LevelManager.CoinsAmountGoal);
            PlayerPrefs.SetInt(string.Format("LevelResults.{0}.KillResult", i), LevelManager.KillGoals[i]);
            PlayerPrefs.SetInt(string.Format("LevelResults.{0}.RunesResult", i), LevelManager.RunesAmountGoal);
        }
    }

    public void DeletePrefs()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadSceneAsync("main_menu");
    }
}
