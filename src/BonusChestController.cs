/*
 * Runs one chest in the bonus level. It restores the chest's opened state from PlayerPrefs, plays
 * a lid animation when the player has a key, and reports the opening to BonusLevelController,
 * which spends the key and later persists the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusChestController : MonoBehaviour
{
    [SerializeField] private string myUniqueName;
    [SerializeField] private BonusLevelController bonusLevelController;
    [SerializeField] private GameObject MyCap;
    private bool isOpening;

    private void Start()
    {
        // A stored 0 means opened. A missing key is created as 1, meaning closed, so later reads
        // find an explicit value.
        if (PlayerPrefs.HasKey(myUniqueName))
        {
            if (PlayerPrefs.GetInt(myUniqueName) == 0)
                SetOpened();
        }
        else
            PlayerPrefs.SetInt(myUniqueName, 1);

    }

    public void Open()
    {
        // Blocks re-entry while the lid animation coroutine is running.
        if (isOpening)
            return;
        if (bonusLevelController.HasKeys())
            StartCoroutine(OpenMe());
        else
            bonusLevelController.OpenDialogNoKey();
    }

    IEnumerator OpenMe()
    {
        isOpening = true;
        float angle = 0;
        // At 200 degrees per second the lid passes 100 degrees in about half a second. SetOpened
        // then snaps it to 130.
        while (angle < 100f)
        {
            angle += 200 * Time.deltaTime;
            MyCap.transform.localEulerAngles = new Vector3(0, 0, angle);
            yield return null;
        }
        SetOpened();
        isOpening = false;
        // The chest's own key is not written here; the controller records the name and writes 0
        // only when the goal is reached.
        bonusLevelController.OnChestOpen(myUniqueName);
        yield return null;
    }

    private void SetOpened()
    {
        MyCap.transform.localEulerAngles = new Vector3(0, 0, 130f);
        // Moves the chest to the Default layer once it is open, both after the animation and when
        // restored as opened in Start.
        gameObject.layer = LayerMask.NameToLayer("Default");
    }
}
