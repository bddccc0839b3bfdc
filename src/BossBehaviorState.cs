using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BossBehaviorState : MonoBehaviour
{
    public EnemyAttackMode EnemyAttackMode { get; set; }

    public bool Stunned { get; set; }

    public bool Flying { get; set; }

    public bool Swinging { get; set; }

    public bool Running { get; set; }

    public bool Spawning { get; set; }

    public bool ContinuousAttack { get; set; }
}
