/*
 * Runs a paused, full-screen comic scene with two characters that fade in together. Start hides
 * all children and runs ShowMe. After the fade-in, OnTap completes the current phrase's typing or
 * steps through Phrazes, playing the matching clip. After the last phrase, HideMe fades through
 * black, hides the scene, sets Time.timeScale back to 1 and deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Comics4 : MonoBehaviour
{
    [SerializeField] private AudioClip[] clips;

    [SerializeField] private GameObject[] Phrazes;
    [SerializeField] private PhrazeController[] PhrazeControllers;

    [SerializeField] private Image BlackFone;
    [SerializeField] private Image Flasher;
    [SerializeField] private Image FoneBack;
    [SerializeField] private Image Man1;
    [SerializeField] private Image Man2;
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
        // A tap during typing only completes the current phrase through its PhrazeController, so a
        // controller must exist for every phrase index.
        if (PhrazeControllers[currentPhaze].isWriting)
        {
            PhrazeControllers[currentPhaze].FinishIt();
        }
        else
        {
            if (currentPhaze < Phrazes.Length - 1)
            {
                Phrazes[currentPhaze].SetActive(false);
                currentPhaze++;
                myAudio.Stop();
                // Each clip is stopped before the next starts, and a null entry leaves that phrase
                // silent.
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
        // Scaled time stays at 0 until HideMe ends, so all waits use real time.
        Time.timeScale = 0;

        Flasher.gameObject.SetActive(true);
        Flasher.color = new Color(0, 0, 0, 1);

        BlackFone.gameObject.SetActive(true);
        FoneBack.gameObject.SetActive(true);

        // With steps of 0.02 the black cover clears in about 50 steps.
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
        // Both characters share one alpha, written before the 0.035 increment, so both end at 0.98
        // after 28 steps.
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

        // The scene is hidden while the cover is fully black, so the switch is not seen.
        BlackFone.gameObject.SetActive(false);
        FoneBack.gameObject.SetActive(false);
        Man1.gameObject.SetActive(false);
        Man2.gameObject.SetActive(false);

        while (Flasher.color.a > 0)
        {
            // The fade-out takes about 100 steps, twice as many as the fade to black.
            Flasher.color = new Color(0, 0, 0, Flasher.color.a - 0.01f);
            yield return new WaitForSecondsRealtime(0.01f);
        }



        Time.timeScale = 1;

        gameObject.SetActive(false);
    }
}
