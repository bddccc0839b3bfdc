/*
 * Lowercase enabled matches Behaviour.enabled, so a MonoBehaviour satisfies the interface without
 * extra code.
 */
using UnityEngine;

public interface IRangedAttackable
{
	#region Methods

	void Attack(Transform victim = null, int damage = 0);

	#endregion

	bool enabled { get; set; }
}
