/*
 * Rune obelisk that grants runes for watching a rewarded ad, once per unique name. Its used or
 * available state comes from PlayerPrefs on enable. All obelisks share one ad event, and a static
 * requester field ensures only the obelisk that asked gets the reward. After use, the obelisk
 * dims, stops its particles and removes its collider, clearing the player's interaction state for
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RuneObelisk : MonoBehaviour
{
    [SerializeField] string myUniqueName;
    [SerializeField] private ParticleSystem myParticleSystem;
    [SerializeField] private BoxCollider myBoxCollider;
    [SerializeField] private MeshRenderer myMeshRender;
    [SerializeField] private Material MaterialOff;
    [SerializeField] private Material MaterialOn;
    [SerializeField] private GameObject WatchDialog;
    [SerializeField] private GameObject textNoAdsAvailable;
    [SerializeField] private GameObject buttonWatchAds;
    [SerializeField] private GameObject NoticeRuneAdded;
    [SerializeField] private int NumberOfRune;
    public bool isAvailable;
    /// <summary>
    /// Set just before showing the ad, so the shared ad-shown event pays out only for this obelisk.
    /// </summary>
    private static RuneObelisk adRequester;

    private void OnEnable()
    {
        CheckAdsAvailability();
        UnityAdsManager.OnRuneObeliskAdShown += OnRuneObeliskAdShown;
    }

    private void OnDisable()
    {
        UnityAdsManager.OnRuneObeliskAdShown -= OnRuneObeliskAdShown;
    }

    private void CheckAdsAvailability()
    {
        // Only a stored 0 marks the obelisk as used; a missing key or any other value leaves it
        // active.
        if (PlayerPrefs.HasKey(myUniqueName))
        {
            if (PlayerPrefs.GetInt(myUniqueName) == 0)
            {
                SetObeliskShown();
                return;
            }
               
        }
            
        SetObeliskActive();
    }

    private void SetObeliskActive()
    {
        isAvailable = true;
        myMeshRender.material = MaterialOn;
        myParticleSystem.Play();
        myBoxCollider.enabled = true;
    }

    private void SetObeliskShown()
    {
        isAvailable = false;
        myMeshRender.material = MaterialOff;
        myParticleSystem.Stop();
        StartCoroutine(RemovingCollider());
    }

    /// <summary>
    /// After 0.1 seconds, moves the collider 1000 units up, waits a frame, then disables it. It
    /// calls the player's ChestOpener exit handler and hides the pickup buttons directly before
    /// destroying the collider.
    /// </summary>
    IEnumerator RemovingCollider()
    {
        yield return new WaitForSeconds(0.1f);
        myBoxCollider.center = new Vector3(0, 1000, 0);
        yield return null;
        myBoxCollider.enabled = false;
        // Relies on scene objects named "Player" and "GrabBox" with these components.
        GameObject.Find("Player").GetComponent<ChestOpener>().OnTriggerExit(myBoxCollider);
        GameObject.Find("GrabBox").GetComponent<UIPickupSwapButtonsOnEnter>().ToggleGameObjects(false);
        Destroy(myBoxCollider);
        yield return null;
    }

    public void WatchAds()
    {
         // When no ad is ready nothing happens, and the requester is left as it was.
         if (Singleton<UnityAdsManager>.Instance.IsAdReady())
         {
            adRequester = this;
            Singleton<UnityAdsManager>.Instance.ShowRuneObeliskAd(); 
         }
    }

    public void Open()
    {
        WatchDialog.SetActive(true);
    }

    private void OnRuneObeliskAdShown()
    {
        if (adRequester != this)
            return;
        Singleton<Inventory>.Instance.RuneAddN(NumberOfRune);
        NoticeRuneAdded.SetActive(true);
        WatchDialog.SetActive(false);
        // Writing 0 makes the obelisk load as used on later visits.
        PlayerPrefs.SetInt(myUniqueName, 0);
        SetObeliskShown();
    }
}
