/*
 * Button bridge that forwards a watch-ad press to the RuneObelisk on the object named
 * "RuneObeliskAd", found by name on each press.
 */
using UnityEngine;

public class RuneObeliskUI : MonoBehaviour
{
    public void WatchAd()
    {
        GameObject.Find("RuneObeliskAd").GetComponent<RuneObelisk>().WatchAds();
    }
}
