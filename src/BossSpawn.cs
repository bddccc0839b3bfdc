/*
 * Holds the inspector-set values of a boss action that spawns enemies and exposes them read-only.
 * These cover which pool to draw from, how many enemies, which spawn points and trigger, and
 * whether to wait until all have despawned.
 */
using System;
using UnityEngine;

// Spawning enemies of provided pool - from provided points, max number of them - after when
[Serializable]
public class BossSpawn : IBossExecutable
{
    [SerializeField]
    private int _id;

    [SerializeField]
    private string _animatorKey;

    [SerializeField]
    private float _swingTime;

    [SerializeField]
    private float[] _afterWaitTimesRandom;

    /// <summary>
    /// Chosen from the AvailablePools enum. The minion code in this document finds pools in
    /// PoolManager by the enum value's name.
    /// </summary>
    [SerializeField]
    private AvailablePools _enemySpawnPoolName;

    private Lean.LeanPool _enemySpawnPool;

    [SerializeField]
    private int _spawnCount;

    [SerializeField]
    private Transform[] _spawnPointTransforms;

    [SerializeField]
    private TriggerParent _spawnTrigger;

    [SerializeField]
    private bool _spawnAfterAllDespawned;

    [SerializeField]
    private AudioClip _audioClip;

    public string AnimatorKey => _animatorKey;

    public float SwingTime => _swingTime;

    public float[] AfterWaitTimesRandom => _afterWaitTimesRandom;

    public int SpawnCount => _spawnCount;

    public Transform[] SpawnPointTransforms => _spawnPointTransforms;

    public int Id => _id;

    public TriggerParent SpawnTrigger => _spawnTrigger;

    public AvailablePools EnemySpawnPoolName => _enemySpawnPoolName;

    public bool SpawnAfterAllDespawned => _spawnAfterAllDespawned;

    public AudioClip AudioClip => _audioClip;
}
