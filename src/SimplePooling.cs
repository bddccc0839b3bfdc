/*
 * Spawns pooled clones at random points within 6 units of the origin and despawns them newest
 * first; despawning with none left does nothing.
 */
using UnityEngine;
using Lean;
using System.Collections.Generic;

public class SimplePooling : MonoBehaviour
{
	public GameObject Prefab;
	
	private List<GameObject> clones = new List<GameObject>();
	
	public void SpawnPrefab()
	{
		var position = Random.insideUnitCircle * 6.0f;
		var clone    = LeanPool.Spawn(Prefab, position, Quaternion.identity);
		
		clones.Add(clone);
	}
	
	public void DespawnPrefab()
	{
		if (clones.Count > 0)
		{
			var index    = clones.Count - 1;
			var existing = clones[index];
			
			clones.RemoveAt(index);
			
			LeanPool.Despawn(existing);
		}
	}
}
