/*
 * Spawns a pooled clone at a random point and hands it straight back to LeanPool with a despawn
 * delay.
 */
using UnityEngine;
using Lean;

public class SimpleDelayedPooling : MonoBehaviour
{
	public GameObject Prefab;
	public float DespawnDelay = 1.0f;
	
	public void SpawnPrefab()
	{
		var position = Random.insideUnitCircle * 6.0f;
		var clone    = LeanPool.Spawn(Prefab, position, Quaternion.identity);
		
		LeanPool.Despawn(clone, DespawnDelay);
	}
}
