/*
 * On despawn, moves the assigned transform back to local position zero. Rotation and scale are
 * left as they are.
 */
using UnityEngine;

public class LeanPooledTransformReset : MonoBehaviour
{
	[SerializeField] private Transform _targeTransform;
	private readonly Vector3 _defaultLocalPosition = Vector3.zero;

	private void OnDespawn()
	{
		_targeTransform.localPosition = _defaultLocalPosition;
	}
}
