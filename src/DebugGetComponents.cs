/*
 * On Start, logs the GameObject of every ParticleSystem on this object or its children, inactive
 * ones included, to the console.
 */
using UnityEngine;

public class DebugGetComponents : MonoBehaviour
{
    public void Start()
    {      
        ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>(true);

        foreach (var particleSystem in particleSystems)
        {
            Debug.Log(particleSystem.gameObject);
        }
    }
}
