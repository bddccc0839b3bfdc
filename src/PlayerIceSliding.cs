/*
 * Serializable holder for ice sliding data: an inspector-set ice layer mask, plus an animation
 * hash and a slide direction that other code fills in.
 */
using UnityEngine;

[System.Serializable]
public class PlayerIceSliding
{
    public const string SlidingAnimationName = "Sliding";

    [SerializeField]
    private LayerMask _iceLayerMask;

    public int SlidingAnimationHash { get; set; }

    public LayerMask IceLayerMask { get { return _iceLayerMask; } }

    public Vector3 SlideDirection { get; set; }
}
