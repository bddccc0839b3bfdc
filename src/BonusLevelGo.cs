/*
 * Fills in a bonus-level entry for level N: shows its wrapper, lights one star per chest already
 * opened, and loads that level's scene on request.
 */
using UnityEngine;

public class BonusLevelGo : MonoBehaviour
{
    public int bonusLevelNumber;
    [SerializeField] private GameObject wrap;
    [SerializeField] private GameObject star1;
    [SerializeField] private GameObject star2;
    [SerializeField] private GameObject star3;

    public void Initiate(int N)
    {
        bonusLevelNumber = N;
        wrap.SetActive(true);
        // A star is lit only when its "BL{N}C{k}" key exists and holds 0, the same opened marker
        // BonusChestController writes for a chest key. For N = 2, the first star reads "BL2C1".
        if (PlayerPrefs.HasKey("BL" + N.ToString() + "C1"))
            if (PlayerPrefs.GetInt("BL" + N.ToString() + "C1") == 0)
                star1.SetActive(true);
            else
                star1.SetActive(false);
        else
            star1.SetActive(false);
        if (PlayerPrefs.HasKey("BL" + N.ToString() + "C2"))
            if (PlayerPrefs.GetInt("BL" + N.ToString() + "C2") == 0)
                star2.SetActive(true);
            else
                star2.SetActive(false);
        else
            star2.SetActive(false);
        if (PlayerPrefs.HasKey("BL" + N.ToString() + "C3"))
            if (PlayerPrefs.GetInt("BL" + N.ToString() + "C3") == 0)
                star3.SetActive(true);
            else
                star3.SetActive(false);
        else
            star3.SetActive(false);
    }

    public void Deinitiate()
    {
        wrap.SetActive(false);
    }

    public void GoToLVL()
    {
        // The scene name is "BonusProtLevel" plus the number, for example "BonusProtLevel2" for
        // level 2.
        SceneLoadingManager.LoadScene("BonusProtLevel" + bonusLevelNumber.ToString());
    }
}
