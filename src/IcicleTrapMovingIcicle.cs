/*
 * Each time the parent IcicleSpawner spawns, this object jumps to local (0, 1.5, 0). Update then
 * slides it back to the local position it had in Awake.
 */
using UnityEngine;

public class IcicleTrapMovingIcicle : MonoBehaviour
{
	private readonly Vector3 _startPosition = new Vector3(0f, 1.5f, 0f);

	private IcicleSpawner _icicleSpawner;
	private Vector3 _idlePosition;

	private bool _moving;

	private const float Speed = 2f;
	private const float JourneyLength = 1.5f;
	private float _startTime;

	private void Awake()
	{
		_icicleSpawner = GetComponentInParent<IcicleSpawner>();
		_idlePosition = transform.localPosition;
	}

	private void OnEnable()
	{
		_icicleSpawner.OnSpawned += IcicleSpawnerOnSpawned;
	}

	private void OnDisable()
	{
		_icicleSpawner.OnSpawned -= IcicleSpawnerOnSpawned;
	}

	private void IcicleSpawnerOnSpawned()
	{
		_startTime = Time.time;
		transform.localPosition = _startPosition;
		_moving = true;
	}

	private void Update()
	{
		if (!_moving)
		{
			return;
		}
		// The lerp fraction is elapsed time × 2 / 1.5, so the trip takes 0.75 s. For example, 0.3
		// s gives 0.6 / 1.5 = 0.4 of the way. Vector3.Lerp clamps, so the last frame lands exactly
		// at the idle position.
		float distCovered = (Time.time - _startTime) * Speed;
		float fracJourney = distCovered / JourneyLength;
		transform.localPosition = Vector3.Lerp(_startPosition, _idlePosition, fracJourney);

		if (fracJourney >= 1)
		{
			_moving = false;
		}
	}
}
