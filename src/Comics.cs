/*
 * Plays an in-game comic scene. It pauses the game by setting Time.timeScale to zero, fades a
 * black Flasher image off the comic, and then steps through phrases one tap at a time before
 * fading back to gameplay. Every wait uses real time, so the fades still advance while the game is
 * paused. Each tap either completes the phrase being typed or moves on, fading character images by
 * their phase numbers and playing that phrase's clip. After the last phrase, or on Escape, HideMe
 * restores time, enables the boss and deactivates this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Comics : MonoBehaviour
{
    /// <summary>
    /// Set while OnTap runs, so taps that arrive during a character fade are ignored instead of
    /// advancing the phase twice.
    /// </summary>
    private bool isTapping = false;

	[SerializeField] private AudioSource MyAudioSource;

	[SerializeField] private GameObject Background;
	[SerializeField] private GameObject[] Fronts;
    [SerializeField] private GameObject TapButton;
    [SerializeField] private GameObject ExitButton;
	[SerializeField] private Image Flasher;
    [SerializeField] private GameObject Texts;
	/// <summary>
	/// showTime[i] and hideTime[i] give the phase index at which Persons[i] fades in or out. Both
	/// are read by position, so neither may be longer than Persons.
	/// </summary>
	[SerializeField] private Image[] Persons;
	[SerializeField] private int[] showTime;
	[SerializeField] private int[] hideTime;


    [SerializeField] private PhrazeController[] PhrazeControllers;
    [SerializeField] private AudioClip[] audioClips;

    /// <summary>
    /// Nominal fade lengths in seconds. Each step moves alpha by 0.01 / 0.15, about 0.067, so a
    /// fade takes about 15 steps of at least 0.01 real seconds.
    /// </summary>
    private float timeToShow = 0.15f;
    private float timeToHide = 0.15f;

    private Color SpeakerColor = new Color(1, 0.8f, 0);

    [SerializeField] private BossAI bossAI;

	void Start()
	{
        Cursor.visible = true;
        // Kept so HideComics can stop the intro fade if Escape is pressed before it ends.
        show = StartCoroutine(ShowMe());
	}

    Coroutine show;
    Coroutine hide;
    
	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideComics();
        }
    }

	public void Tap()
	{
		StartCoroutine(OnTap());
	}

	IEnumerator OnTap()
	{
		if (isTapping)
			yield break;

		isTapping = true;
        
		// A tap during typing only completes the text. currentPhaze is -1 before the first phrase,
		// which is why it is checked first.
		if (currentPhaze >= 0 && PhrazeControllers[currentPhaze].isWriting)
		{
			if (MyAudioSource.isPlaying)
			{
				MyAudioSource.Stop();
			}

			PhrazeControllers[currentPhaze].FinishIt();

			isTapping = false;

			yield break;
		}

		if (currentPhaze < (PhrazeControllers.Length - 1))
		{
			if (MyAudioSource.isPlaying)
			{
				MyAudioSource.Stop();
			}

			if (currentPhaze >= 0)
			{
				PhrazeControllers[currentPhaze].gameObject.SetActive(false);
			}

			// The intro's final Tap call moves from -1 to phase 0, so phrase 0 appears without any
			// user input.
			currentPhaze++;
            
            // Hiding finishes before showing starts. Each coroutine clears its flag on every exit
            // path, which is what lets these WaitWhile calls end.
            isPersonsHiding = true;
			StartCoroutine(HidePersons());
            yield return new WaitWhile(() => isPersonsHiding == true);

            isPersonsShowing = true;
			StartCoroutine(ShowPersons());
            yield return new WaitWhile(() => isPersonsShowing == true);
            
            PhrazeControllers[currentPhaze].gameObject.SetActive(true);

            if (PhrazeControllers[currentPhaze].transform.childCount > 1)
            {
                Text result = PhrazeControllers[currentPhaze].transform.GetChild(0).GetComponent<Text>();
            }

            // audioClips may be shorter than the phrase list or hold null entries; those phrases
            // play without sound.
            if (audioClips.Length > currentPhaze)
            {
                if (audioClips[currentPhaze] != null)
                {
                    MyAudioSource.PlayOneShot(audioClips[currentPhaze]);
                }
            }

			isTapping = false;

			yield break;
		}
		else
		{
			// The last phrase is already shown, so this tap closes the comic.
			if (MyAudioSource.isPlaying)
			{
				MyAudioSource.Stop();
			}

			PhrazeControllers[currentPhaze].gameObject.SetActive(false);

			hide = StartCoroutine(HideMe());

			isTapping = false;

			yield break;
		}
	}

    IEnumerator ShowMe()
    {
        // Pauses gameplay. The waits below use WaitForSecondsRealtime because scaled waits would
        // not pass while timeScale is zero.
        Time.timeScale = 0;

        Flasher.color = new Color(0, 0, 0, 1);
        Flasher.gameObject.SetActive(true);

		ExitButton.SetActive(true);

		if (Background != null)
		{
			Background.SetActive(true);
		}

		for (int i = 0; i < Fronts.Length; i++)
		{
			Fronts[i].SetActive(true);
		}

        Texts.SetActive(true);

        // Alpha falls 0.04 per step from fully black, which takes about 25 steps before the
        // Flasher is hidden.
        float n = 1f;
        
        while (n > 0)
        {
            n -= 0.04f;
            Flasher.color = new Color(0, 0, 0, n);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        Flasher.gameObject.SetActive(false);
		TapButton.SetActive(true);
		// Shows the first phrase directly by advancing currentPhaze from -1 to 0.
		Tap();
    }
    
	public void HideComics()
	{
        // A close already in progress, whether from Escape or from the last tap, is not started
        // twice.
        if (hide != null)
            return;

        StopCoroutine(show);

        hide = StartCoroutine(HideMe());
	}

	IEnumerator HideMe()
    {
        TapButton.SetActive(false);
		ExitButton.SetActive(false);

		Flasher.gameObject.SetActive(true);
		Flasher.color = new Color(0, 0, 0, 0);

        float n = 0f;
        
        // Fades to full black in steps of 0.03, about 34 steps, so the comic objects can be
        // switched off unseen.
        while (n < 1)
        {
            n += 0.03f;
            Flasher.color = new Color(0, 0, 0, n);
            yield return new WaitForSecondsRealtime(0.01f);
        }

		Texts.SetActive(false);

		if (Background != null)
		{
			Background.SetActive(false);
		}

		for (int i = 0; i < Fronts.Length; i++)
		{
			Fronts[i].SetActive(false);
		}

		for (int i = 0; i < Persons.Length; i++)
		{
			Persons[i].gameObject.SetActive(false);
		}

        // Fades the black back out over gameplay.
        n = 1f;

        while (n > 0)
        {
            n -= 0.03f;
            Flasher.color = new Color(0, 0, 0, n);
            yield return new WaitForSecondsRealtime(0.01f);
        }

        // bossAI is optional; when it is set, it is enabled and initiated only after time resumes.
        Time.timeScale = 1f;

        if (bossAI != null)
        {
            bossAI.enabled = true;
            bossAI.Initiate();
        }

        Cursor.visible = false;

		// Deactivating this object also stops any coroutines still running on it.
		gameObject.SetActive(false);
    }

    /// <summary>
    /// -1 means no phrase has been shown yet; OnTap increments it before showing a phrase.
    /// </summary>
    int currentPhaze = -1;

	bool isPersonsHiding = false;
	IEnumerator HidePersons()
	{
		if (hideTime.Length == 0)
		{
			isPersonsHiding = false;
			yield break;
		}
        else
        {
            // Collects every person whose hideTime entry equals the phase just entered. For
            // example, hideTime {2, 5} hides Persons[0] when phase 2 begins.
            ArrayList PersonsToHide = new ArrayList();

            for (int i = 0; i < hideTime.Length; i++)
            {
                if (hideTime[i] == currentPhaze)
                {
                    PersonsToHide.Add(Persons[i]);
                }
            }

            if (PersonsToHide.Count == 0)
            {
                isPersonsHiding = false;
                yield break;
            }
            else
            {
                Image[] Pers = new Image[PersonsToHide.Count];
                Color[] C = new Color[PersonsToHide.Count];

                for (int i = 0; i < PersonsToHide.Count; i++)
                {
                    Pers[i] = (Image)PersonsToHide[i];
                    // The starting colors are captured so that only alpha changes during the fade.
                    C[i] = Pers[i].color;
                }

                float n = 1;

                while (n > 0)
                {
                    // With timeToHide at 0.15, each step subtracts about 0.067, and the loop ends
                    // once alpha reaches zero or just below it.
                    n -= 0.01f / timeToHide;


                    for (int i = 0; i < Pers.Length; i++)
                    {
                        Pers[i].color = new Color(C[i].r, C[i].g, C[i].b, n);
                    }

                    yield return new WaitForSecondsRealtime(0.01f);
                }

                // The now transparent images are deactivated.
                for (int i = 0; i < Pers.Length; i++)
                {
                    Pers[i].gameObject.SetActive(false);
                }

                isPersonsHiding = false;

                yield break;
            }
        }
	}

	bool isPersonsShowing = false;
	/// <summary>
	/// Works like HidePersons but uses showTime, and it sets alpha to zero before activating each
	/// image so that none appears at full opacity for a frame.
	/// </summary>
	IEnumerator ShowPersons()
	{
		if (showTime.Length == 0)
		{
			isPersonsShowing = false;
			yield break;
		}
		else
		{
			ArrayList PersonsToShow = new ArrayList();

			for (int i = 0; i < showTime.Length; i++)
			{
				if (showTime[i] == currentPhaze)
				{
					PersonsToShow.Add(Persons[i]);
				}
			}

			if (PersonsToShow.Count == 0)
			{
				isPersonsShowing = false;
				yield break;
			}
			else
			{
				Image[] Pers = new Image[PersonsToShow.Count];
                Color[] C = new Color[PersonsToShow.Count];
                
				for (int i = 0; i < PersonsToShow.Count; i++)
				{
					Pers[i] = (Image)PersonsToShow[i];
                    C[i] = Pers[i].color;
                }
                
                float n = 0;
                
                for (int i = 0; i < Pers.Length; i++)
                {
                    Pers[i].color = new Color(C[i].r, C[i].g, C[i].b, n);
                    Pers[i].gameObject.SetActive(true);
                }

                // Alpha rises by 0.01 / timeToShow per step, about 15 steps, before the caller's
                // WaitWhile is released.
                while (n < 1)
                {
                    n += 0.01f / timeToShow;

                    for (int i = 0; i < Pers.Length; i++)
                    {
                        Pers[i].color = new Color(C[i].r, C[i].g, C[i].b, n);
                    }

                    yield return new WaitForSecondsRealtime(0.01f);
                }
                
				isPersonsShowing = false;
				yield break;
			}
		}

	}
}
