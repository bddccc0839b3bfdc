/*
 * Runs a paused, full-screen comic scene in which Man1 and Man2 fade in together and Spiders
 * appear partway through. ShowMe sets Time.timeScale to 0, fades in from black and shows the first
 * phrase. OnTap completes typing or advances through Phrazes with their clips. After the last
 * phrase, HideMe fades through black, hides every image including Spiders, sets Time.timeScale
 * back to 1 and deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Comics5 : MonoBehaviour
{
    [SerializeField] private AudioClip[] clips;
    [SerializeField] private GameObject[] Phrazes;
    [SerializeField] private PhrazeController[] PhrazeControllers;

    [SerializeField] private Image BlackFone;
    [SerializeField] private Image Flasher;
    [SerializeField] private Image FoneBack;
    [SerializeField] private Image FoneFront;
    [SerializeField] private Image Man1;
    [SerializeField] private Image Man2;
    [SerializeField] private Image Spiders;
    [SerializeField] private GameObject TapButton;
    [SerializeField] private AudioSource myAudio;

    private int currentPhaze = 0;

    private void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        StartCoroutine(ShowMe());
    }

    public void OnTap()
    {
        // A controller must exist for every phrase index, since each tap is first offered to the
        // current phrase's controller.
        if (PhrazeControllers[currentPhaze].isWriting)
        {
            PhrazeControllers[currentPhaze].FinishIt();
        }
        else
        {
            if (currentPhaze < Phrazes.Length - 1)
            {
                Phrazes[currentPhaze].SetActive(false);
                // Spiders appear as phrase 1 is left, together with phrase 2, and stay until
                // HideMe.
                if (currentPhaze == 1)
                {
                    Spiders.gameObject.SetActive(true);
                }
                currentPhaze++;
                myAudio.Stop();
                // A null clip leaves that phrase silent after the previous clip is stopped.
                if (clips[currentPhaze] != null)
                {
                    myAudio.PlayOneShot(clips[currentPhaze]);
                }
                Phrazes[currentPhaze].SetActive(true);
            }
            else
            {
                Phrazes[currentPhaze].SetActive(false);
                StartCoroutine(HideMe());
            }
        }
    }

    private IEnumerator ShowMe()
    {
        // Scaled time is 0 for the whole scene, so waits use WaitForSecondsRealtime.
        Time.timeScale = 0;

        Flasher.gameObject.SetActive(true);
        Flasher.color = new Color(0, 0, 0, 1);

        BlackFone.gameObject.SetActive(true);
        FoneBack.gameObject.SetActive(true);
        // FoneFront is used here and in HideMe without a null check, so it must be assigned in
        // this scene.
        FoneFront.gameObject.SetActive(true);

        while (Flasher.color.a > 0)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a - 0.02f);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        Flasher.gameObject.SetActive(false);
        Man1.gameObject.SetActive(true);
        Man2.gameObject.SetActive(true);


        float a = 0;

        Man1.color = new Color(1, 1, 1, a);
        Man2.color = new Color(1, 1, 1, a);
        // Alpha is written before each 0.035 increment, so both characters end at 0.98 after 28
        // steps.
        while (a < 1)
        {
            Man1.color = new Color(1, 1, 1, a);
            Man2.color = new Color(1, 1, 1, a);

            a += 0.035f;
            yield return new WaitForSecondsRealtime(0.01f);
        }

        TapButton.SetActive(true);
        Phrazes[currentPhaze].SetActive(true);
    }

    IEnumerator HideMe()
    {
        TapButton.SetActive(false);
        Flasher.gameObject.SetActive(true);
        Flasher.color = new Color(0, 0, 0, 0);

        while (Flasher.color.a < 1)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a + 0.02f);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        // Everything is hidden while the screen is fully black.
        BlackFone.gameObject.SetActive(false);
        FoneBack.gameObject.SetActive(false);
        FoneFront.gameObject.SetActive(false);
        Man1.gameObject.SetActive(false);
        Man2.gameObject.SetActive(false);
        Spiders.gameObject.SetActive(false);

        // This fade takes about 100 steps of 0.01, twice as long as the fade to black.
        while (Flasher.color.a > 0)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a - 0.01f);
            yield return new WaitForSecondsRealtime(0.01f);
        }



        Time.timeScale = 1;

        gameObject.SetActive(false);
    }
}
