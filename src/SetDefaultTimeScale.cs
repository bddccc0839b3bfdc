/*
 * Sets Time.timeScale back to 1 on Awake, undoing any earlier slowdown or freeze.
 */
using UnityEngine;

public class SetDefaultTimeScale : MonoBehaviour
{
	#region Unity lifecycle

	private void Awake()
	{
		Time.timeScale = 1;
	}

	#endregion
}
