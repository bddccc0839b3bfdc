/*
 * Relays animation events, placed on the animator's object, to C# events: the end of the death
 * animation, and step events whose index travels in EnemyStepArgs.
 */
using System;
using UnityEngine;

public class EnemyAnimationEvents : MonoBehaviour
{
    public event Action OnDeathAnimationEnd;

    public event Action<EnemyStepArgs> OnStep;

    public void DeathAnimationEnd()
    {
        if (OnDeathAnimationEnd != null)
        {
            OnDeathAnimationEnd();
        }
    }

    public void Step(int index)
    {
        if (OnStep != null)
        {
            OnStep(new EnemyStepArgs(index));
        }
    }
}
