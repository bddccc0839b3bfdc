/*
 * Inspector settings for the dash-to-target melee mode; the modifier multiplies the enemy's
 * acceleration during the dash, 3 by default.
 */
using System;
using UnityEngine;

[Serializable]
public class ChaseMelee
{
   public bool IsChaseMelee
   {
      get
      {
         return _isChaseMelee;
      }
   }
   
   public float AccelerationModifier
   {
      get
      {
         return _accelerationModifier;
      }
   }
   
   [SerializeField] 
   private bool _isChaseMelee;

   [SerializeField] 
   private float _accelerationModifier = 3;
}
