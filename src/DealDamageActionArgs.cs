/*
 * Immutable snapshot of a victim's max health, current health and GameObject, passed with
 * DealDamage's events.
 */
using UnityEngine;

public class DealDamageActionArgs
{
  public DealDamageActionArgs(int maxHealth, int currentHealth, GameObject gameObject)
  {
    MaxHealth = maxHealth;
    CurrentHealth = currentHealth;
    GameObject = gameObject;
  }

  public int MaxHealth { get; private set; }

  public int CurrentHealth { get; private set; }

  public GameObject GameObject { get; private set; }
}
