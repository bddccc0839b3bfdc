/*
 * Keeps one of the object's EnemyAI components enabled, chosen at random in Awake and again
 * whenever any of them raises OnAttackReady.
 */
using UnityEngine;

public class EnemyAISwitcher : MonoBehaviour
{
    private EnemyAI[] _enemyAIs;

    private void Awake()
    {
        _enemyAIs = GetComponents<EnemyAI>();
        
        SetRandomEnemyAI();
    }

    private void OnEnable()
    {
        foreach (EnemyAI enemyAI in _enemyAIs)
        {
            enemyAI.OnAttackReady += SetRandomEnemyAI; 
        }
    }

    private void OnDisable()
    {
        foreach (EnemyAI enemyAI in _enemyAIs)
        {
            enemyAI.OnAttackReady -= SetRandomEnemyAI;
        }
    }

    private void SetRandomEnemyAI()
    {
        // Integer Random.Range excludes the top, so with 3 AIs the index is 0, 1 or 2.
        var randIndex = Random.Range(0, _enemyAIs.Length);
        
        for (var i = 0; i < _enemyAIs.Length; i++)
        {
            _enemyAIs[i].enabled = (i == randIndex);
        }
    }
}
