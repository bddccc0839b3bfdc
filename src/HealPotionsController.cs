using UnityEngine;

/// <summary>
/// On the player: counts the heal potions picked up (Hazard calls GetHealPotion) and, on the heal
/// input, uses one to restore up to _healAmount health, never past MaxHealth, through the player's
/// DealDamage, whose OnPlayerRestoreHealth redraws the hearts and plays the sound and the aura.
/// Nothing is used while dead or at full health.
/// </summary>
public class HealPotionsController : Singleton<HealPotionsController>
{
    [SerializeField]
    private int _healAmount = 10;

    private int _potionsCount;

    private Health _health;

    private DealDamage _dealDamage;

    protected override void Awake()
    {
        base.Awake();

        _health = GetComponent<Health>();
        _dealDamage = GetComponent<DealDamage>();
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

        // A negative damage heals.
        _dealDamage.Attack(gameObject, -Mathf.Min(_healAmount, _health.MaxHealth - _health.currentHealth), 0f, 0f);
    }
}
