using UnityEngine;
using System.Collections.Generic;

namespace Lean
{
	/// <summary>This class allows you to pool classes.</summary>
	public static class LeanClassPool<T>
		where T : class
	{
		/// <summary>
		/// Shared by every caller using the same T, with no size limit.
		/// </summary>
		static List<T> cache = new List<T>();

		/// <summary>This method return the next available T instance, or null if there is none.
		/// NOTE: This is a static class, meaning all calls to this will share the same pool.</summary>
		public static T Spawn()
		{
			return Spawn(null, null);
		}

		public static T Spawn(System.Action<T> onSpawn)
		{
			return Spawn(null, onSpawn);
		}

		public static T Spawn(System.Predicate<T> match)
		{
			return Spawn(match, null);
		}

		/// <summary>This method allows you to spawn a T from this pool using the specified criteria.</summary>
		public static T Spawn(System.Predicate<T> match, System.Action<T> onSpawn)
		{
			// Without a match the most recently despawned instance is reused; an empty cache gives
			// -1, so null is returned.
			var index = match != null ? cache.FindIndex(match) : cache.Count - 1;

			if (index >= 0)
			{
				var element = cache[index];

				cache.RemoveAt(index);

				// onSpawn runs only when an instance was found, after it has left the cache.
				if (onSpawn != null) onSpawn(element);

				return element;
			}

			return null;
		}

		/// <summary>This method despawns the T instance, allowing you to spawn it again. If this instance is null, nothing happens.</summary>
		public static void Despawn(T instance)
		{
			Despawn(instance, null);
		}

		/// <summary>This method despawns the T instance, allowing you to spawn it again. If this instance is null, nothing happens.</summary>
		public static void Despawn(T instance, System.Action<T> onDespawn)
		{
			// A null instance is ignored and onDespawn is not called.
			if (instance != null)
			{
				if (onDespawn != null) onDespawn(instance);

				cache.Add(instance);
			}
		}
	}
}
