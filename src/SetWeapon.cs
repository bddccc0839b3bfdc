/*
 * Shows the equipped weapon model by replacing the first child of the axe and sword holders with a
 * prefab chosen by type and index.
 */
using UnityEngine;

public class SetWeapon : Singleton<SetWeapon>
{
    [SerializeField] private Transform AxeParent;
    [SerializeField] private Transform SwordParent;
    [SerializeField] private GameObject[] Axes;
    [SerializeField] private GameObject[] Swords;

    private void Start()
    {
        // A saved type of -1 or no saved type falls back to the first axe.
        if (PlayerPrefs.GetInt("MainWeaponEquippedType", -1) != -1)
        {
            VisualEquip(PlayerPrefs.GetInt("MainWeaponEquippedType"), PlayerPrefs.GetInt("MainWeaponEquippedIndex", 0));
        }
        else
        {
            VisualEquip(0, 0);
        }

    }

    public void VisualEquip(int weapon, int index)
    {
        // Both holders are cleared first, so only one weapon is shown; Destroy takes effect at
        // frame end.
        if (AxeParent.childCount > 0)
            Destroy(AxeParent.GetChild(0).gameObject);
        if (SwordParent.childCount > 0)
            Destroy(SwordParent.GetChild(0).gameObject);
        // Type 0 picks from Axes and type 1 from Swords; any other type leaves both holders empty.
        if (weapon == 0)
            Instantiate(Axes[index], AxeParent);
        if (weapon == 1)
            Instantiate(Swords[index], SwordParent);
    }
}
