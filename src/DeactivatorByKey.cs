/*
 * Pauses the game whenever this object is enabled and waits for input before resuming. With
 * isAnyKeyNeeded any key will do, otherwise one of neededKeys must be pressed. On success it
 * stores 1 under preferKey in PlayerPrefs, sets Time.timeScale back to 1, calls the PlayerInput
 * setters chosen by the flags and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeactivatorByKey : MonoBehaviour
{
    [SerializeField] private bool isAnyKeyNeeded;
    [SerializeField] private KeyCode[] neededKeys;
    [SerializeField] private string preferKey;
    [SerializeField] private bool isMelee;
    [SerializeField] private bool isRange;
    [SerializeField] private bool isJump;

    private void OnEnable()
    {
        Time.timeScale = 0;
        StartCoroutine(WaitForKey());
    }

    private IEnumerator WaitForKey()
    {
        // Input in the first half second of real time is ignored.
        yield return new WaitForSecondsRealtime(0.5f);
        while (true)
        {
            yield return null;
            if (Input.anyKey)
            {
                if (isAnyKeyNeeded)
                {
                    PlayerPrefs.SetInt(preferKey, 1);
                    Time.timeScale = 1;
                    // Deactivating the object also stops this coroutine, which ends the endless
                    // loop.
                    gameObject.SetActive(false);
                }
                else
                {
                    for (int i = 0; i < neededKeys.Length; i++)
                    {
                        // GetKeyDown is true only on the frame of the press, so a key already held
                        // when the wait ends does not count.
                        if (Input.GetKeyDown(neededKeys[i]))
                        {
                            Time.timeScale = 1;
                            PlayerPrefs.SetInt(preferKey, 1);
                            if (isMelee)
                            {
                                Singleton<PlayerInput>.Instance.SetMelee();
                            }
                            if (isRange)
                            {
                                Singleton<PlayerInput>.Instance.SetRange();
                            }
                            if (isJump)
                            {
                                Singleton<PlayerInput>.Instance.SetJump();
                            }

                            gameObject.SetActive(false);
                            break;
                        }
                    }
                }
            }
        }
    }
}
