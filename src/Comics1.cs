/*
 * Plays a full-screen comic scene that pauses the game. Start hides every child and runs ShowMe,
 * which fades in from black, fades Man1 in and shows the first phrase with its clip. Each OnTap
 * either completes the current phrase's typing through its PhrazeController or moves on to the
 * next phrase and clip. After the last phrase it starts HideMe, which fades through black, hides
 * the scene, sets Time.timeScale back to 1 and deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Comics1 : MonoBehaviour
{
    [SerializeField] private AudioClip[] clips;

    /// <summary>
    /// Phrazes, PhrazeControllers and clips are all indexed by currentPhaze, so PhrazeControllers
    /// and clips need at least as many entries as Phrazes.
    /// </summary>
    [SerializeField] private GameObject[] Phrazes;
    [SerializeField] private PhrazeController[] PhrazeControllers;

    [SerializeField] private Image BlackFone;
    [SerializeField] private Image Flasher;
    [SerializeField] private Image FoneBack;
    [SerializeField] private Image FoneFront;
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
        // A tap while the text is still typing only completes it, and a second tap is needed to
        // advance.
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
                // Man2 appears with the third phrase (index 2) and stays until HideMe.
                if (currentPhaze == 2) 
                {
                    if (Man2 != null)
                    {
                        Man2.gameObject.SetActive(true);
                    }
                }

                myAudio.Stop();
                myAudio.PlayOneShot(clips[currentPhaze]);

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
        // Scaled time stays at 0 until HideMe ends, which is why every wait here uses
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

        // Alpha drops by 0.02 per step, so the black cover clears in about 50 steps, each waiting
        // at least 0.01 s of real time.
        while (Flasher.color.a > 0)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a - 0.02f);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        Flasher.gameObject.SetActive(false);
        Man1.gameObject.SetActive(true);

        float a = 0;

        Man1.color = new Color(1, 1, 1, a);
        // The color is written before the increment, so the last alpha set is 0.98 (28 × 0.035),
        // after which a reaches 1.015 and the loop ends.
        while (a < 1)
        {
            Man1.color = new Color(1, 1, 1, a);

            a += 0.035f;
            yield return new WaitForSecondsRealtime(0.01f);
        }

        TapButton.SetActive(true);
        Phrazes[currentPhaze].SetActive(true);
        if (clips[currentPhaze] != null)
        {
            myAudio.PlayOneShot(clips[currentPhaze]);
        }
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
        if (Man2 != null)
        {
            Man2.gameObject.SetActive(false);
        }
        
        while (Flasher.color.a > 0)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a - 0.01f);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        Time.timeScale = 1;

        gameObject.SetActive(false);
    }
}
