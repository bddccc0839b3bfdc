using UnityEngine;

namespace Lean
{
	/// <summary>This component will reset velocity and angular velocity when the GameObject is despawned.</summary>
	[RequireComponent(typeof(Rigidbody))]
	public class LeanPooledRigidbody : MonoBehaviour
	{
		private Rigidbody _rigidbody;

		private void Awake()
		{
			_rigidbody = GetComponent<Rigidbody>();
		}

		/// <summary>
		/// Clears motion so a respawned object starts at rest instead of keeping its old speed.
		/// </summary>
		protected virtual void OnDespawn()
		{
			_rigidbody.velocity        = Vector3.zero;
			_rigidbody.angularVelocity = Vector3.zero;
		}
	}
}
