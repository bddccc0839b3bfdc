// Stand-in for the Lean Pool asset (version 1, namespace Lean): a pool component that keeps clones of
// its Prefab, reuses despawned clones and sends them the OnSpawn / OnDespawn messages.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	/// <summary>Keeps clones of Prefab: spawning reuses a despawned clone or makes a new one.</summary>
	public class LeanPool : MonoBehaviour
	{
		/// <summary>Every enabled pool, searched by the static Spawn and Despawn.</summary>
		private static readonly List<LeanPool> AllPools = new List<LeanPool>();

		public GameObject Prefab;

		private readonly List<GameObject> _spawned = new List<GameObject>();
		private readonly List<GameObject> _despawned = new List<GameObject>();

		private void OnEnable()
		{
			if (!AllPools.Contains(this)) AllPools.Add(this);
		}

		private void OnDisable()
		{
			AllPools.Remove(this);
		}

		/// <summary>Spawns a clone of prefab from its pool; a prefab without a pool gets a new one.</summary>
		public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			LeanPool pool = AllPools.Find(p => p && p.Prefab == prefab);

			if (pool == null)
			{
				pool = new GameObject(prefab.name + " Pool").AddComponent<LeanPool>();
				pool.Prefab = prefab;

				// The new pool's OnEnable may come later (while a scene loads), so it is listed now.
				if (!AllPools.Contains(pool)) AllPools.Add(pool);
			}

			return pool.FastSpawn(position, rotation);
		}

		/// <summary>Returns the clone to the pool that spawned it, now or after delay seconds.</summary>
		public static void Despawn(GameObject clone, float delay = 0.0f)
		{
			LeanPool pool = AllPools.Find(p => p && p._spawned.Contains(clone));

			if (pool != null)
			{
				pool.FastDespawn(clone, delay);
			}
			else
			{
				Debug.LogWarning("No pool spawned " + clone, clone);
			}
		}

		/// <summary>Spawns at position, turned as the prefab is.</summary>
		public GameObject FastSpawn(Vector3 position)
		{
			return FastSpawn(position, Prefab.transform.rotation);
		}

		public GameObject FastSpawn(Vector3 position, Quaternion rotation, Transform parent = null)
		{
			GameObject clone = null;

			// The most recently despawned clone is reused first.
			while (clone == null && _despawned.Count > 0)
			{
				clone = _despawned[_despawned.Count - 1];
				_despawned.RemoveAt(_despawned.Count - 1);
			}

			if (clone == null)
			{
				clone = Instantiate(Prefab, position, rotation);
			}

			clone.transform.SetParent(parent, false);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.SetActive(true);

			_spawned.Add(clone);

			clone.BroadcastMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);

			return clone;
		}

		/// <summary>Deactivates the clone and keeps it for reuse; a clone already in the pool is left alone.</summary>
		public void FastDespawn(GameObject clone, float delay = 0.0f)
		{
			if (delay > 0.0f)
			{
				StartCoroutine(DespawnAfter(clone, delay));
				return;
			}

			_spawned.Remove(clone);

			if (_despawned.Contains(clone)) return;

			clone.BroadcastMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
			clone.SetActive(false);
			clone.transform.SetParent(transform, false);

			_despawned.Add(clone);
		}

		private IEnumerator DespawnAfter(GameObject clone, float delay)
		{
			yield return new WaitForSeconds(delay);

			FastDespawn(clone);
		}
	}
}

// Imported by some scripts of the project; nothing from it is used. A namespace is seen from another
// assembly only through a type in it, hence the empty internal class.
namespace Lean.Pool
{
	internal static class Namespace
	{
	}
}
