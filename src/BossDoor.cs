/*
 * Opens a door when the boss dies. It takes the boss's Health, listens for that Health's
 * zero-health event and then enables the MoveToPoints component on this object.
 */
using UnityEngine;

public class BossDoor : MonoBehaviour
{
    private Health _bossHealth;

    private MoveToPoints _moveToPoints;

    private void Start()
    {
        _bossHealth = Singleton<BossAI>.Instance.Health;

        _bossHealth.OnZeroHealth += OnZeroHealth;

        _moveToPoints = GetComponent<MoveToPoints>();
    }

    private void OnEnable()
    {
        // Start subscribes the first time; a door enabled again after OnDisable subscribes here.
        if (_bossHealth != null)
        {
            _bossHealth.OnZeroHealth += OnZeroHealth;
        }
    }

    private void OnDisable()
    {
        _bossHealth.OnZeroHealth -= OnZeroHealth;
    }

    private void OnZeroHealth()
    {
        _moveToPoints.enabled = true;
    }
}
