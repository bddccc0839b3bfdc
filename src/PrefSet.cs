/*
 * UI-callable helpers that write the fixed values 0 to 3 under a key passed from the caller.
 */
using UnityEngine;

public class PrefSet : MonoBehaviour
{
    public void SetInt0(string key)
    {
        PlayerPrefs.SetInt(key, 0);
    }

    public void SetInt1(string key)
    {
        PlayerPrefs.SetInt(key, 1);
    }

    public void SetInt2(string key)
    {
        PlayerPrefs.SetInt(key, 2);
    }

    public void SetInt3(string key)
    {
        PlayerPrefs.SetInt(key, 3);
    }
}
