/*
 * Quality selector: mirrors the chosen level on three toggles, saves it, and applies the mapped
 * Unity quality level.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualSet : MonoBehaviour
{
    [SerializeField] private Toggle l, m, h;
    /// <summary>
    /// Maps the UI level 0, 1 or 2 to a project quality index; it needs an entry for every level
    /// passed in.
    /// </summary>
    [SerializeField] private int[] v;

    private void Start()
    {
        // Defaults to the middle level (1) when nothing is saved, and applying it also rewrites
        // the saved value.
        SetQuality(PlayerPrefs.GetInt("QualitySet", 1));
    }

    public void SetQuality(int level)
    {
        if (level == 0)
        {
            l.isOn = true;
            m.isOn = false;
            h.isOn = false;
        }
        else if (level == 1)
        {
            l.isOn = false;
            m.isOn = true;
            h.isOn = false;
        }
        else if (level == 2)
        {
            l.isOn = false;
            m.isOn = false;
            h.isOn = true;
        }

        PlayerPrefs.SetInt("QualitySet", level);
        // A level outside 0 to 2 leaves the toggles untouched but is still saved and used to index
        // v.
        QualitySettings.SetQualityLevel(v[level], true);
    }
}
