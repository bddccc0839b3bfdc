/*
 * Immutable event data giving where a death happened and whether the dying object was a non-enemy.
 */
using UnityEngine;

public class EnemyDeathActionArgs
{
    public EnemyDeathActionArgs(Vector3 position, bool nonEnemy)
    {
        Position = position;
        NonEnemy = nonEnemy;
    }

    public Vector3 Position { get; private set; }
    public bool NonEnemy { get; private set; }
}
