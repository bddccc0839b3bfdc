/*
 * Single-use checkpoint. The first trigger entry raises OnCheckpointEnter, plays the child
 * particle system and moves the player's Health respawn position to the respawn marker. Start must
 * have found the player's Health through the PlayerMove singleton before any trigger fires.
 */
using System;
using System.Collections;
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public static event Action OnCheckpointEnter;

	[SerializeField] 
	private Transform _respawnPosition;

	private Health health;
	private ParticleSystem _particleSystem;
	private bool _activated;

	private void Awake()
	{
		_particleSystem = GetComponentInChildren<ParticleSystem>();
	}

	private void Start()
	{
		health = Singleton<PlayerMove>.Instance.GetComponent<Health>();
		if (!health)
		{
			Debug.LogError("For Checkpoint to work, the Player needs 'Health' script attached", transform);
		}
	}

	private void OnTriggerEnter()
	{
		if (_activated)
		{
			return;
		}

		// Set on first entry, so the event, effect and respawn update happen once per checkpoint.
		_activated = true;

		if (OnCheckpointEnter != null)
		{
			OnCheckpointEnter();
		}

		_particleSystem.Play();
        // Z comes from the player rather than the marker, so the respawn stays on the player's
        // depth plane.
        health.respawnPos =  new Vector3(_respawnPosition.position.x, _respawnPosition.position.y, Singleton<PlayerMove>.Instance.transform.position.z);
	}
	
	/// <summary>
	/// Slides the particle transform from its current local position to (0, 138, 0) over 0.5 s;
	/// after 0.25 s the factor is 0.5, halfway.
	/// </summary>
	private IEnumerator ShowingFire()
	{
		Transform particleTransform = _particleSystem.transform;
		
		Vector3 from = particleTransform.localPosition;
		Vector3 to = new Vector3(0f, 138f, 0f);
		
		float time = 0.5f;
		float originalTime = time;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			
			particleTransform.localPosition = Vector3.Lerp(from, to, 1f - time/originalTime);
			
			yield return null;
		}
	}
}
