/*
 * Turns the Hazard component back on each time the object is spawned from a pool.
 */
using UnityEngine;

public class LeanPooledHazard : MonoBehaviour
{
	Hazard _hazard;

	void Awake()
	{
		_hazard = GetComponent<Hazard>();
	}

	void OnSpawn()
	{
		_hazard.enabled = true;
	}	
}
