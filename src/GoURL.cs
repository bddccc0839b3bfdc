/*
 * Button helper that opens the given address with Application.OpenURL.
 */
using UnityEngine;

public class GoURL : MonoBehaviour
{
    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
