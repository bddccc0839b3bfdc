/*
 * Carries the new Moving flag raised through EnemyAI.OnMovementChange.
 */
using UnityEngine;

public class MovementChangeArgs
{
    public bool Moving { get; private set; }

    public MovementChangeArgs(bool moving)
    {
        Moving = moving;
    }
}
