using UnityEngine;

/// <summary>
/// On the player: counts the heal potions picked up (Hazard calls GetHealPotion) and, on the heal
/// input, uses one to restore up to _healAmount health, never past MaxHealth, then redraws the
/// hearts. Nothing is used while dead or at full health.
/// </summary>
public class HealPotionsController : Singleton<HealPotionsController>
{
    [SerializeField]
    private int _healAmount = 10;

    private int _potionsCount;

    private Health _health;

    protected override void Awake()
    {
        base.Awake();

        _health = GetComponent<Health>();
    }

    public void GetHealPotion()
    {
        _potionsCount++;
    }

    public void DoHeal()
    {
        if (_potionsCount <= 0 || _health.currentHealth <= 0 || _health.currentHealth >= _health.MaxHealth)
        {
            return;
        }

        _potionsCount--;

        _health.CurrentHealth = Mathf.Clamp(_health.currentHealth + _healAmount, 0, _health.MaxHealth);

        UIHealth.Instance.DoHeal(_health.currentHealth);
        // Health is now above the one half at which the restore-health ad is offered.
        UIHealth.Instance.HideButton();
    }
}
