/*
 * Attaches the player to a rope grip point and swings it there until the jump button releases it.
 * A Grip enter event starts the grip: the player's rigidbody goes kinematic, the rope's bottom
 * rigidbody gets an impulse, and the Gripping coroutine copies the grip point's position and the
 * rope's tilt onto the player every frame. Horizontal input clicks add more swing impulses while
 * gripping. Jumping stops the coroutine, restores physics and raises an exit event that carries a
 * launch force. The last rope's instance ID blocks gripping that rope again until the player
 * lands.
 */
using UnityEngine;
using System;
using System.Collections;

public class CharacterGripping : MonoBehaviour
{
    public delegate void CharacterGrippingAction(object sender, CharacterGrippingActionArgs e);
    public static event Action OnCharacterGrippingEnter;
    public static event CharacterGrippingAction OnCharacterGrippingExit;

    [SerializeField]
    private Vector3 _jumpExitForce;

    private Coroutine _grippingCoroutine;

    private Transform _gripTransform;
    private Transform _bodyTransform;
    private Rigidbody _ropeBottomRigidbody;
    /// <summary>
    /// Instance ID of the rope object last gripped. It is cleared on landing, so the same rope can
    /// only be caught again after touching ground.
    /// </summary>
    private int? _lastRopeInstanceID;

    private const string GrippingAnimationKey = "Gripping";
    private int _grippingAnimationId;

    private enum Direction { Left = -1, Right = 1 }

    [SerializeField]
    private float _swingForce = 2.0f;
    [SerializeField]
    private float _initialSwingForce = 2.0f;
    private Direction? _previousSwingDirection;

    void Awake()
    {
        _grippingAnimationId = Animator.StringToHash(GrippingAnimationKey);
    }

    void OnEnable()
    {
        Grip.OnGripEnter += OnGripEnter;
        PlayerMove.OnPlayerLanded += OnPlayerLanded;

        PlayerInput.OnHorizontalInputClick += OnHorizontalInputClick;
    }

    void OnDisable()
    {
        Grip.OnGripEnter -= OnGripEnter;
        PlayerMove.OnPlayerLanded -= OnPlayerLanded;

        PlayerInput.OnHorizontalInputClick -= OnHorizontalInputClick;
    }

    private void OnHorizontalInputClick(int direction)
    {
        if (!Singleton<CharacterBehaviorState>.Instance.Gripping)
            return;

        // A repeat of the last direction is ignored while the rope still moves faster than 0.1
        // (squared speed 0.01). A new direction, the first click, or a nearly still rope lets the
        // impulse through.
        if (((Direction?)direction == _previousSwingDirection && _previousSwingDirection != null) && _ropeBottomRigidbody.velocity.sqrMagnitude > 0.01f)
            return;

        _previousSwingDirection = (Direction)direction;
        _ropeBottomRigidbody.AddRelativeForce(Vector3.right * direction * _swingForce, ForceMode.Impulse);
    }

    private void OnPlayerLanded()
    {
        _lastRopeInstanceID = null;
    }

    private void OnGripEnter(object sender, GripActionArgs e)
    {
        // Order matters below: the rope rigidbody and grip transform must be set before
        // AddInitialSwing and the coroutine read them.
        if (!Singleton<CharacterBehaviorState>.Instance.GrippingAllowed || _lastRopeInstanceID == e.GameObject.GetInstanceID())
            return;

        if (OnCharacterGrippingEnter != null)
            OnCharacterGrippingEnter();

        Singleton<PlayerMeshReferences>.Instance.Animator.SetBool(_grippingAnimationId, true);
        _lastRopeInstanceID = e.GameObject.GetInstanceID();

        Singleton<CharacterBehaviorState>.Instance.Gripping = true;
        _gripTransform = e.GameObject.transform;
        _ropeBottomRigidbody = _gripTransform.GetComponentInParent<Rigidbody>();
        _bodyTransform = _ropeBottomRigidbody.transform;
        // Kinematic, so gravity and collisions don't fight the per-frame position copy in
        // Gripping.
        Singleton<PlayerMove>.Instance.Rigidbody.isKinematic = true;
        // The rope is pushed away from the player's side. A player at x 3 gripping a point at x 1
        // is on the right, so the rope gets a Left (-1) impulse.
        Direction direction = transform.position.x > _gripTransform.position.x ? Direction.Left : Direction.Right;
        AddInitialSwing(direction);
        _grippingCoroutine = StartCoroutine(Gripping());
    }

    private void GripJump()
    {
        Singleton<CharacterBehaviorState>.Instance.Gripping = false;
        StopGripping();

        // _gripTransform must still be set here, before it is cleared below. A player left of its
        // grandparent jumps left, e.g. _jumpExitForce (5, 8, 0) becomes (-5, 8, 0).
        Direction direction = transform.position.x < _gripTransform.parent.parent.position.x ? Direction.Left : Direction.Right;
        Vector3 jumpExitForce = new Vector3((int)direction * _jumpExitForce.x, _jumpExitForce.y, _jumpExitForce.z);
        _gripTransform = null;
        Singleton<PlayerMeshReferences>.Instance.Animator.SetBool(_grippingAnimationId, false);

        if (OnCharacterGrippingExit != null)
            OnCharacterGrippingExit(this, new CharacterGrippingActionArgs(jumpExitForce));
    }

    private void StopGripping()
    {
        StopCoroutine(_grippingCoroutine);
        // Drops the X tilt applied while swinging and keeps the Y and Z angles.
        transform.rotation = Quaternion.Euler(0.0f, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
        Singleton<PlayerMove>.Instance.Rigidbody.isKinematic = false;
        _ropeBottomRigidbody = null;
    }

    private void AddInitialSwing(Direction direction)
    {
        _ropeBottomRigidbody.AddRelativeForce(new Vector3((int)direction, 0.0f, 0.0f) * _initialSwingForce, ForceMode.Impulse);
    }

    IEnumerator Gripping()
    {
        while (true)
        {
            // Yields first, so the first snap to the grip happens on the frame after the grip
            // starts.
            yield return null;

            if (_gripTransform == null)
                yield break;

            if (Singleton<PlayerInput>.Instance.JumpButtonDown)
            {
                GripJump();
                yield break;
            }

            transform.position = _gripTransform.position;
            // Tilts the player around X by the rope body's Z angle, negated and multiplied by the
            // integer value of PlayerDirection.
            transform.rotation = Quaternion.Euler(-_bodyTransform.rotation.eulerAngles.z * (int)Singleton<PlayerMove>.Instance.PlayerDirection, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
        }
    }
}

/// <summary>
/// Payload of OnCharacterGrippingExit, carrying the direction-signed launch force computed in
/// GripJump.
/// </summary>
public class CharacterGrippingActionArgs
{
    public Vector3 JumpExitForce { get; private set; }

    public CharacterGrippingActionArgs(Vector3 jumpExitForce)
    {
        this.JumpExitForce = jumpExitForce;
    }
}
