/*
 * Lets the player pass through this collider at the camera edge while entering a level, then makes
 * it block the player once the entry ends.
 */
using UnityEngine;
using Lean.Pool;

public class LeftCameraEdgeCollider : MonoBehaviour {

    Collider _collider;

    void Awake()
    {
        _collider = GetComponent<Collider>();
    }

	// Use this for initialization
	void Start () {
        Physics.IgnoreCollision(Singleton<PlayerMove>.Instance.Collider, _collider);
	}

    void OnEnable()
    {
        PlayerMove.OnLevelEnterEnd += OnLevelEnterEnd;        
    }

    void OnDisable()
    {
        PlayerMove.OnLevelEnterEnd -= OnLevelEnterEnd;
    }

    void OnLevelEnterEnd()
    {
        // Passing false restores the collision that Start turned off.
        Physics.IgnoreCollision(Singleton<PlayerMove>.Instance.Collider, _collider, false);
    }
}
