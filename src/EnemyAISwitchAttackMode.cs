/*
 * Alternates an EnemyAI between ranged and melee each time its cooldown ends, swapping the sight
 * trigger to match and setting the ranged cooldown to 0.2 s on the switch to ranged.
 */
using UnityEngine;

public class EnemyAISwitchAttackMode : MonoBehaviour 
{
    private EnemyAI _enemyAI;
    
    private int _rangedAttackCount;

    private float _defaultAfterAttackRangedWait;

    private int _rangedAttackCountGoal = 1;

    [SerializeField] private TriggerParent _meleeTriggerParent;

    [SerializeField] private TriggerParent _rangedTriggerParent;

    private void Awake()
    {
        _enemyAI = GetComponent<EnemyAI>();
        
        // The inspector ranged wait is saved as the default before anything changes it.
        _defaultAfterAttackRangedWait = _enemyAI.AfterAttackRangedWait;
    } 

    private void OnEnable()
    {
        _enemyAI.OnAttackReady += OnAttackReady;
    }

    private void OnDisable()
    {
        _enemyAI.OnAttackReady -= OnAttackReady;
    }

    private void OnAttackReady()
    {
        if (_enemyAI.EnemyBehaviorState.EnemyAttackMode == EnemyAttackMode.Ranged)
        {
            _rangedAttackCount++;
            
            // With a goal of 1, the count becomes 1 and fails the equality with 0, so the wait is
            // 0.2 s; the count then meets the goal, resets and melee takes over.
            _enemyAI.AfterAttackRangedWait = _rangedAttackCount == _rangedAttackCountGoal - 1
                ? _defaultAfterAttackRangedWait
                : 0.2f;

            if (_rangedAttackCount >= _rangedAttackCountGoal)
            {
                _rangedAttackCount = 0;

                _enemyAI.ChangeSightTrigger(_meleeTriggerParent);

                _enemyAI.SetAttackMode(EnemyAttackMode.Melee);
            }
        }
        else
        {
            _enemyAI.ChangeSightTrigger(_rangedTriggerParent);
            
            _enemyAI.AfterAttackRangedWait = 0.2f;

            _enemyAI.SetAttackMode(EnemyAttackMode.Ranged);
        }
    }
}
