/*
 * Builds a name-to-pool lookup in Awake from this object's direct children that carry a LeanPool,
 * keyed by child name, so other components can fetch a pool by string.
 */
using System.Collections.Generic;
using Lean;
using UnityEngine;

/// <summary>
/// Stores references to availale LeanPool spawning pool.
/// Access them via .Pool["<POOL_NAME>"];
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    public Dictionary<string, LeanPool> Pools { get; private set; }
    
    protected override void Awake()
    {
        base.Awake();

        Pools = new Dictionary<string, LeanPool>();
        
        foreach (Transform availablePool in transform)
        {
            LeanPool leanPool = availablePool.GetComponent<LeanPool>();

            if (leanPool != null)
            {                
                // Dictionary.Add throws on a repeated key, so pooled children need distinct names.
                Pools.Add(availablePool.name, leanPool);
            }
        }
    }
}
