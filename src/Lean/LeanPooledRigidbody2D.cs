using UnityEngine;

namespace Lean
{
	/// <summary>This component will reset velocity and angular velocity when the GameObject is despawned.</summary>
	[RequireComponent(typeof(Rigidbody2D))]
	public class LeanPooledRigidbody2D : MonoBehaviour
	{
		protected virtual void OnSpawn()
		{

		}

		/// <summary>
		/// In 2D angular velocity is one float, hence 0 rather than a zero vector.
		/// </summary>
		protected virtual void OnDespawn()
		{
			var rigidbody2D = GetComponent<Rigidbody2D>();

			rigidbody2D.velocity        = Vector2.zero;
			rigidbody2D.angularVelocity = 0.0f;
		}
	}
}
