/*
 * Serializable inspector settings for one melee punch: delay and duration times, push force and
 * height, and the animation name. Other code can read them but cannot change them.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMeleePunch
{
    [SerializeField]
    private float _attackDelayTime;

    [SerializeField]
    private float _attackDurationTime;

    [SerializeField]
    private float _pushForce;

    [SerializeField]
    private float _pushHeight;

    [SerializeField]
    private string _animationName;

    public float AttackDelayTime { get { return _attackDelayTime; } }

    public float AttackDurationTime { get { return _attackDurationTime; } }

    public float PushForce { get { return _pushForce; } }

    public string AnimationName { get { return _animationName; } }

    public float PushHeight { get { return _pushHeight; } }
}
