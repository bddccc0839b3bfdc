/*
 * Marks a trigger zone that changes the camera's z. Any collider entering or leaving raises a
 * static event carrying this zone's _offsetDiff, which CameraHorizontalAdvance turns into a
 * replacement z target or clears.
 */
using System;
using UnityEngine;

public class ChangeCameraOffset : MonoBehaviour
{
    public static event Action<ChangeCameraOffsetActionArgs> OnChangeCameraOffsetTriggerEnter;

    public static event Action<ChangeCameraOffsetActionArgs> OnChangeCameraOffsetTriggerExit;
    
    [SerializeField]
    private float _offsetDiff;
    
    private void OnTriggerEnter()
    {
        if (OnChangeCameraOffsetTriggerEnter != null)
        {
            OnChangeCameraOffsetTriggerEnter(new ChangeCameraOffsetActionArgs(_offsetDiff));
        }
    }

    private void OnTriggerExit()
    {
        if (OnChangeCameraOffsetTriggerExit != null)
        {
            OnChangeCameraOffsetTriggerExit(new ChangeCameraOffsetActionArgs(_offsetDiff));
        }
    }
}
