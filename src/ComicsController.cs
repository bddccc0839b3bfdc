/*
 * Runs a simpler, self-contained comic scene. It pauses time, fades through black to reveal the
 * backgrounds, brightens two speaker images from black to full color and then shows phrase 0.
 * OnTap completes the phrase being typed or moves to the next one; after the last phrase it fades
 * through black again, hides everything and sets timeScale back to 1. Phrazes and
 * PhrazeControllers are both indexed by currentPhaze, so their entries must line up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComicsController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] Phrazes;
    [SerializeField]
    private PhrazeController[] PhrazeControllers;
 
    [SerializeField]
    private Image BlackFone;
    [SerializeField]
    private Image Flasher;
    [SerializeField]
    private Image Fone;

    [SerializeField]
    private Image Interlocutor1;
    [SerializeField]
    private Image Interlocutor2;
    
    [SerializeField]
    private GameObject TapButton;

    void Start()
    {
        StartCoroutine(ShowMe());
    }

    IEnumerator ShowMe()
    {
        Time.timeScale = 0;

        Flasher.color = new Color(0, 0, 0, 0);
        Flasher.gameObject.SetActive(true);

        // The Flasher's own alpha serves as the loop counter. At 0.01 per step this gives about
        // 100 real-time steps each way, and the backgrounds are switched on while the screen is
        // fully black.
        while (Flasher.color.a < 1)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a + 0.01f);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        BlackFone.gameObject.SetActive(true);
        Fone.gameObject.SetActive(true);

        while (Flasher.color.a > 0)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a - 0.01f);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        Flasher.gameObject.SetActive(false);

        Interlocutor1.gameObject.SetActive(true);
        Interlocutor2.gameObject.SetActive(true);

        // n sets the RGB channels while alpha stays at 1, so the speakers go from solid black
        // silhouettes to their full image colors over about 100 steps.
        float n = 0f;

		Interlocutor1.color = new Color(n, n, n, 1);
		Interlocutor2.color = new Color(n, n, n, 1);

        while (n < 1f)
        {
			Interlocutor1.color = new Color(n, n, n, 1);
			Interlocutor2.color = new Color(n, n, n, 1);

			n += 0.01f;

            yield return new WaitForSecondsRealtime(0.01f);
        }

        TapButton.SetActive(true);
        // currentPhaze starts at 0, so the first phrase appears once the speakers are lit.
        Phrazes[currentPhaze].SetActive(true);
    }

    IEnumerator HideMe()
    {
        TapButton.SetActive(false);

        Flasher.color = new Color(0, 0, 0, 0);
        Flasher.gameObject.SetActive(true);

        while (Flasher.color.a < 1)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a + 0.01f);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        // The scene objects are switched off while the screen is fully black.
        BlackFone.gameObject.SetActive(false);
        Fone.gameObject.SetActive(false);

        Interlocutor1.gameObject.SetActive(false);
        Interlocutor2.gameObject.SetActive(false);

        while (Flasher.color.a > 0)
        {
            Flasher.color = new Color(0, 0, 0, Flasher.color.a - 0.01f);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        Time.timeScale = 1;
        gameObject.SetActive(false);
    }
    
    private int currentPhaze;

    public void OnTap()
    {
        // A tap during typing only finishes the text. Otherwise it advances to the next phrase or,
        // on the last phrase, closes the scene.
        if (PhrazeControllers[currentPhaze].isWriting)
        {
            PhrazeControllers[currentPhaze].FinishIt();
        }
        else
        {
            if (currentPhaze < (Phrazes.Length - 1))
            {
                Phrazes[currentPhaze].SetActive(false);
				currentPhaze++;
				Phrazes[currentPhaze].SetActive(true);
                // Sets the pause again on each advance.
                Time.timeScale = 0;
			}
			else
            {
                Phrazes[currentPhaze].SetActive(false);
                StartCoroutine(HideMe());
			}
        }
    }
}
