/*
 * Fades a text, frame and portrait in while any collider is inside this trigger and out after one
 * leaves, deactivating their object at the end. Hide starts from the text's current alpha, so it
 * resumes wherever an interrupted Show stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelTextActivator : MonoBehaviour
{
	[SerializeField]
	private GameObject myGO;

	private Text myText;
	private Image Frame;
	private Image Portrait;

	Coroutine Showing, Hiding;

	/// <summary>
	/// Fade time in seconds; each frame adds deltaTime / fadeTime, so 0.2 fades fully in five 40 ms
	/// frames.
	/// </summary>
	private float fadeTime = 0.2f;

	private void Start()
	{
		// Without a target the component removes itself so no trigger handler runs against empty
		// references.
		if (myGO == null)
		{
			Destroy(this);
			return;
		}

		// Expects myGO's first child to be the frame with the Text beneath it, and its second
		// child the portrait.
		myText = myGO.transform.GetChild(0).GetChild(0).GetComponent<Text>();
		Frame = myGO.transform.GetChild(0).GetComponent<Image>();
		Portrait = myGO.transform.GetChild(1).GetComponent<Image>();
	}

	private void OnTriggerEnter(Collider other)
	{
		// Stops any running fade so no two set alpha on the same frame.
		if (Hiding != null) StopCoroutine(Hiding);
		if (Showing != null) StopCoroutine(Showing);

		Showing = StartCoroutine(Show());
	}

	private void OnTriggerExit(Collider other)
	{
		if (Showing != null) StopCoroutine(Showing);
		if (Hiding != null) StopCoroutine(Hiding);

		Hiding = StartCoroutine(Hide());
	}

	IEnumerator Show()
	{
		myText.color = new Color(1f, 1f, 1f, 0f);
		Frame.color = new Color(1f, 1f, 1f, 0f);
		Portrait.color = new Color(1f, 1f, 1f, 0f);
		myGO.SetActive(true);

		float alpha = 0f;
		// Alpha can overshoot 1 on the last step, which the assignments after the loop clamp away.
		while (alpha < 1f)
		{
			alpha += Time.deltaTime / fadeTime;
			myText.color = new Color(1f, 1f, 1f, alpha);
			Frame.color = new Color(1f, 1f, 1f, alpha);
			Portrait.color = new Color(1f, 1f, 1f, alpha);
			yield return null;
		}

		myText.color = new Color(1f, 1f, 1f, 1f);
		Frame.color = new Color(1f, 1f, 1f, 1f);
		Portrait.color = new Color(1f, 1f, 1f, 1f);
	}

	IEnumerator Hide()
	{
		// A hide that interrupts a half-done show, say at alpha 0.6, takes about 0.6 × 0.2 = 0.12
		// s instead of the full fade.
		float alpha = myText.color.a;

		while (alpha > 0f)
		{
			alpha -= Time.deltaTime / fadeTime;
			myText.color = new Color(1f, 1f, 1f, alpha);
			Frame.color = new Color(1f, 1f, 1f, alpha);
			Portrait.color = new Color(1f, 1f, 1f, alpha);
			yield return null;
		}

		myText.color = new Color(1f, 1f, 1f, 0f);
		Frame.color = new Color(1f, 1f, 1f, 0f);
		Portrait.color = new Color(1f, 1f, 1f, 0f);
		myGO.SetActive(false);
	}
}
