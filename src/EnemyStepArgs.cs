/*
 * Carries the integer index passed by a step animation event.
 */
using System;
using UnityEngine;

public class EnemyStepArgs
{
    public int Index { get; private set; }

    public EnemyStepArgs(int index)
    {
        Index = index;
    }
}
