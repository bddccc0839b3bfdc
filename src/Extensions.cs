using System.Collections;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Waits in real time, so it keeps running while Time.timeScale is zero.
    /// </summary>
    public static IEnumerator WaitForRealTime(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
    }
}
