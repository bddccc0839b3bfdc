/*
 * Loads the main_menu scene as soon as this object wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidOBBManager : MonoBehaviour {
	private void Awake()
	{
		SceneManager.LoadScene("main_menu");
	}
}
