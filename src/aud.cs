/*
 * Erases every saved PlayerPrefs value whenever the object starts.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class aud : MonoBehaviour
{
    public float qwe;
    private void Start()
    {
        PlayerPrefs.DeleteAll();
    }
}
