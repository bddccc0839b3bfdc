using UnityEngine;

public class BossDoor : MonoBehaviour
{
    private Health _bossHealth;

    private MoveToPoints _moveToPoints;

    private void Start()
    {
        // Runs in Start so the boss singleton can finish its Awake first.
        _bossHealth = Singleton<BossAI>.Instance.Health;

        _bossHealth.OnZeroHealth += OnZeroHealth;

        _moveToPoints = GetComponent<MoveToPoints>();
    }

    private void OnDisable()
    {
        // Unsubscribed in OnDisable but subscribed only in Start, so re-enabling the door does not
        // re-register the handler.
        _bossHealth.OnZeroHealth -= OnZeroHealth;
    }

    private void OnZeroHealth()
    {
        // Enabling MoveToPoints is what opens the door.
        _moveToPoints.enabled = true;
    }
}
