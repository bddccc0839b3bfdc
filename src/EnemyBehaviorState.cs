using UnityEngine;

/// <summary>
/// The enemy's current flags and modes, written and read by EnemyAI.
/// </summary>
public class EnemyBehaviorState : MonoBehaviour
{
    public EnemyAttackMode EnemyAttackMode { get; set; }

    public EnemyMovingMode EnemyMovingMode { get; set; }

    public bool CanMeleeAttack { get; set; }

    public bool CanRangedAttack { get; set; }

    public bool CanMoveToPoints { get; set; }

    public bool IsStationary { get; set; }

    public bool Flyable { get; set; }

    public bool Moving { get; set; }

    public bool Spawning { get; set; }

    public bool Stunned { get; set; }

    public bool Swinging { get; set; }
}
