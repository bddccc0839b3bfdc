/*
 * Passes on the zero-health event of the Health component on the same object as the static
 * OnBarrelDestroyed event, listening only while enabled.
 */
using System;
using UnityEngine;

public class Barrel : MonoBehaviour
{
	public static event Action OnBarrelDestroyed;

	private Health _health;

	private void Awake()
	{
		_health = GetComponent<Health>();
	}

	private void OnEnable()
	{
		_health.OnZeroHealth += OnZeroHealth;
	}

	private void OnDisable()
	{
		_health.OnZeroHealth -= OnZeroHealth;
	}

	private void OnZeroHealth()
	{
		if (OnBarrelDestroyed != null)
			OnBarrelDestroyed.Invoke();
	}
}
