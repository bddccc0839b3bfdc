/*
 * Serializable per-weapon stats set in the inspector; UIWeaponScreen reads Cost for the price
 * label and purchases.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class WeaponInfo
{
    [SerializeField] private int _damage;
    [SerializeField] private int _cost;

    public int Damage { get { return _damage; } }
    public int Cost { get { return _cost; } }
}
