/*
 * Runs a paused, full-screen comic scene. ShowMe fades in from black, fades Man1 in and shows the
 * first phrase without a clip. OnTap completes a phrase that is still typing or advances to the
 * next one, and after the last phrase HideMe fades through black, hides the scene, sets
 * Time.timeScale back to 1 and deactivates this object. Here the characters change with the
 * phrase: Man2 comes with the second phrase and is swapped for Man3 with the third.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Comics3 : MonoBehaviour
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
    [SerializeField] private Image Man3;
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
        // PhrazeControllers must have an entry for every phrase index, because the tap is first
        // offered to the current phrase's controller.
        if (PhrazeControllers[currentPhaze].isWriting)
        {
            PhrazeControllers[currentPhaze].FinishIt();
        }
        else
        {
            if (currentPhaze < Phrazes.Length - 1)
            {
                myAudio.Stop();
                Phrazes[currentPhaze].SetActive(false);
                // Leaving phrase 0 plays clips[0] here and then clips[1] below, so two clips can
                // sound together on this step.
                if (currentPhaze == 0)
                {
                    myAudio.PlayOneShot(clips[0]);
                    Man2.gameObject.SetActive(true);
                }
                // Man2 is hidden here when phrase 1 is left, while HideMe hides only Man1 and
                // Man3.
                if (currentPhaze == 1)
                {
                    Man2.gameObject.SetActive(false);
                    Man3.gameObject.SetActive(true);
                }
                currentPhaze++;
                // A null entry in clips leaves that phrase silent.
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
        // Scaled time stays at 0 until HideMe finishes, so all waits below use
        // WaitForSecondsRealtime.
        Time.timeScale = 0;

        Flasher.gameObject.SetActive(true);
        Flasher.color = new Color(0, 0, 0, 1);

        BlackFone.gameObject.SetActive(true);
        FoneBack.gameObject.SetActive(true);
        if (FoneFront != null)
        {
            FoneFront.gameObject.SetActive(true);
        }

        while (Flasher.color.a > 0)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a - 0.02f);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        Flasher.gameObject.SetActive(false);
        Man1.gameObject.SetActive(true);

        float a = 0;

        Man1.color = new Color(1, 1, 1, a);
        // Alpha rises by 0.035 per step and is written before the increment, so Man1 ends at 0.98
        // after 28 steps.
        while (a < 1)
        {
            Man1.color = new Color(1, 1, 1, a);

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

        BlackFone.gameObject.SetActive(false);
        FoneBack.gameObject.SetActive(false);
        if (FoneFront != null)
        {
            FoneFront.gameObject.SetActive(false);
        }
        Man1.gameObject.SetActive(false);
        Man3.gameObject.SetActive(false);

        // This fade takes about 100 steps of at least 0.01 s, twice as many as the fade to black.
        while (Flasher.color.a > 0)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a - 0.01f);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        Time.timeScale = 1;


        gameObject.SetActive(false);
    }
}
