/*
 * Awake either spawns the Resources object at _resourcesPath by chance or deactivates its own
 * GameObject.
 */
using UnityEngine;

public class WeatherRandom : MonoBehaviour
{
	#region Editor fields

	[SerializeField] private string _resourcesPath;

	[SerializeField] private float _percentChanceStart = 50;

	#endregion

	#region Unity lifecycle

	private void Awake()
	{
		// _percentChanceStart is a percent: 50 becomes 0.5, which is compared with Random.value in
		// the range 0 to 1.
		if (_resourcesPath != string.Empty && UnityEngine.Random.value <= _percentChanceStart / 100)
		{
			Instantiate(Resources.Load(_resourcesPath));
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	#endregion
}
