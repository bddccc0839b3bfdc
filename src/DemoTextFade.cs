/*
 * Shows the TextMesh renderers of this object's direct children only while a collider tagged
 * Player is inside its trigger, and hides them at start and on exit.
 */
using UnityEngine;

public class DemoTextFade : MonoBehaviour
{
	private void Awake()
	{
		foreach (Transform child in transform)
			child.GetComponent<TextMesh>().GetComponent<Renderer>().enabled = false;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Player")
			foreach (Transform child in transform)
				child.GetComponent<TextMesh>().GetComponent<Renderer>().enabled = true;
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.transform.tag == "Player")
			foreach (Transform child in transform)
				child.GetComponent<TextMesh>().GetComponent<Renderer>().enabled = false;
	}

}
