/*
 * On despawn, clears the linear and angular velocity of the first Rigidbody found on this object
 * or its children, so a reused object starts at rest.
 */
using UnityEngine;
using Lean;

public class LeanPooledRigidbodyChild : MonoBehaviour
{ 
	Rigidbody _rigidbody;

	void Awake()
	{
		_rigidbody = GetComponentInChildren<Rigidbody>();
	}

	protected virtual void OnDespawn()
	{
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.angularVelocity = Vector3.zero;
	}
}
