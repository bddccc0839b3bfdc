/*
 * Turns mouse, keyboard and on-screen button input into one-frame button flags and a horizontal
 * axis, which other player code reads through the singleton. Flags are set during Update and
 * cleared in LateUpdate. All horizontal input goes through SetHorizontalInput, which counts held
 * inputs so that releasing one of two held directions does not zero the axis. Level enter and
 * finish events switch on an auto-move mode that holds the axis at 1 and ignores input until the
 * matching end event.
 */
using System;

using UnityEngine;

using UnityEngine.EventSystems;

public class PlayerInput : Singleton<PlayerInput>
{
    /// <summary>
    /// Raised with the new direction only when the axis leaves zero, not when it switches straight
    /// from one direction to the other.
    /// </summary>
    public static event Action<int> OnHorizontalInputClick;

    private Vector2 fingerStart = Vector2.zero;

    private Vector2 fingerEnd = Vector2.zero;

    /// <summary>
    /// Distance in pixels the pointer must travel on either axis before a drag counts as a swipe.
    /// </summary>
    [SerializeField]
    private float _tolerance = 250f;

    /// <summary>
    /// Raised by each nonzero call to SetHorizontalInput and lowered by each zero call.
    /// </summary>
    private int _holdingHorizontalInputCount;

    /// <summary>
    /// Set when a second direction arrives while one is already held, so the next release is
    /// swallowed and the axis keeps the newer direction.
    /// </summary>
    private bool _ignoreNextHorizontalInputPointerUp;

    /// <summary>
    /// Last keyboard axis value passed on (-1, 0 or 1), kept so that only changes are sent.
    /// </summary>
    private int _keyboardHorizontalInput;

    /// <summary>
    /// True during auto-move. Update then does nothing, and SetHorizontalInput ignores every call.
    /// </summary>
    private bool _disabled;

    public float HorizontalInput { get; private set; }

    public bool JumpButtonDown { get; private set; }

    public bool MeleeAttackButtonDown { get; private set; }

    public bool RangedAttackButtonDown { get; private set; }

    public bool GrabButtonDown { get; private set; }

    public bool OneWayJumpBelowDown { get; private set; }

    /// <summary>
    /// While true, every melee input becomes a grab press instead.
    /// </summary>
    public bool canPickup = false;

    #region MobileKeyboard

    /// <summary>
    /// Requests from on-screen buttons, turned into button flags on the next Update while the time
    /// scale is 1.
    /// </summary>
    bool _meleeRequested = false;
    bool _rangedRequested = false;
    bool _jumpRequested = false;

    #endregion

    private void OnEnable()
    {
        PlayerMove.OnLevelEnterStart += AutoMove;

        PlayerMove.OnLevelEnterEnd += DisableAutoMove;

        PlayerMove.OnLevelFinishStart += AutoMove;

        PlayerMove.OnLevelFinishEnd += DisableAutoMove;

        Health.OnPlayerDeath += SetHorizontalInputZero;

        CinematicCameraMove.OnStart += SetHorizontalInputZero;

        DialogueManager.OnDialogueStart += SetHorizontalInputZero;
    }

    private void OnDisable()
    {
        PlayerMove.OnLevelEnterStart -= AutoMove;

        PlayerMove.OnLevelEnterEnd -= DisableAutoMove;

        PlayerMove.OnLevelFinishStart -= AutoMove;

        PlayerMove.OnLevelFinishEnd -= DisableAutoMove;

        Health.OnPlayerDeath -= SetHorizontalInputZero;

        CinematicCameraMove.OnStart -= SetHorizontalInputZero;

        DialogueManager.OnDialogueStart -= SetHorizontalInputZero;
    }

    private void SetHorizontalInputZero()
    {
        SetHorizontalInput(0);
    }

    /// <summary>
    /// Losing focus releases the axis so a direction does not stay held while the window is in the
    /// background.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (_disabled)
            return;

        if (!hasFocus)
            SetHorizontalInput(0);
    }

    /// <summary>
    /// The axis is forced to 1 before _disabled is set, because SetHorizontalInput returns early
    /// once _disabled is true.
    /// </summary>
    private void AutoMove()
    {
        SetHorizontalInput(1);

        _disabled = true;
    }

    /// <summary>
    /// _disabled is cleared first so the zero reaches SetHorizontalInput; then a melee attack is
    /// triggered.
    /// </summary>
    private void DisableAutoMove()
    {
        _disabled = false;

        SetHorizontalInput(0);

        Singleton<CharacterMelee>.Instance.Attack();
    }

    private void Update()
    {
        if (_disabled)
            return;

        HandleKeyboardInput();

        HandleSwipes();
    }

    /// <summary>
    /// Runs after all Update calls, so a press is seen only by code that reads it later in the same
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        if (JumpButtonDown)
            JumpButtonDown = false;

        if (MeleeAttackButtonDown)
            MeleeAttackButtonDown = false;

        if (RangedAttackButtonDown)
            RangedAttackButtonDown = false;

        if (GrabButtonDown)
            GrabButtonDown = false;

        if (OneWayJumpBelowDown)
            OneWayJumpBelowDown = false;
    }

    /// <summary>
    /// Tracks a mouse or touch drag, and a mostly downward swipe sets OneWayJumpBelowDown. Presses
    /// that begin over UI are ignored.
    /// </summary>
    private void HandleSwipes()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            fingerStart = Input.mousePosition;

            fingerEnd = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            fingerEnd = Input.mousePosition;

            // Example: with a tolerance of 250, a drag from (100, 600) to (120, 300) moves 300
            // pixels vertically, so it counts.
            if (Mathf.Abs(fingerEnd.x - fingerStart.x) > _tolerance || Mathf.Abs(fingerEnd.y - fingerStart.y) > _tolerance)
            {
                // Only a mostly vertical swipe qualifies; in the example, 20 horizontal is not
                // more than 300 vertical.
                if (Mathf.Abs(fingerStart.x - fingerEnd.x) <= Mathf.Abs(fingerStart.y - fingerEnd.y))
                {
                    // Screen y grows upward, so a zero or negative change is downward; in the
                    // example, 300 minus 600 is -300.
                    if (fingerEnd.y - fingerStart.y <= 0.0f)
                        SetOneWayJumpBelowDown();
                }

                // Restarting from the current point lets one long drag fire again after another
                // 250 pixels.
                fingerStart = fingerEnd;
            }
        }
        
        if (Input.GetMouseButtonUp(0))
        {
            fingerStart = Vector2.zero;

            fingerEnd = Vector2.zero;
        }
    }

    private void HandleKeyboardInput()
    {
        // Buttons and keys are read only when the time scale is exactly 1, so a paused or slowed
        // game ignores them. The horizontal axis below is read at any time scale.
        if (Time.timeScale == 1)
        { 
            // The melee button, left click and K share one rule: grab when canPickup is set, melee
            // otherwise.
            if (_meleeRequested)
            {
                if (canPickup)
                {
                    SetGrabButtonDown();
                }
                else
                {
                    SetMeleeAttackButtonDown();
                }
                _meleeRequested = false;
            }

            if (_rangedRequested)
            {
                SetRangedAttackButtonDown();
                _rangedRequested = false;
            }

            if (_jumpRequested)
            {
                SetJumpButtonDown();
                _jumpRequested = false;
            }

            // A tap on an on-screen button is that button's, not a melee or grab click.
            if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
            {
                if (canPickup)
                {
                    SetGrabButtonDown();
                }
                else
                {
                    SetMeleeAttackButtonDown();
                }
            }

            if (Input.GetMouseButtonDown(1))
            {
                SetRangedAttackButtonDown();
            }

            if (Input.GetMouseButtonDown(2))
            {
                HealPotionsController.Instance.DoHeal();
            }

            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                SetJumpButtonDown();
            }

            if (Input.GetKeyDown(KeyCode.K))
            {
                if (canPickup)
                {
                    SetGrabButtonDown();
                }
                else
                {
                    SetMeleeAttackButtonDown();
                }
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                SetRangedAttackButtonDown();
            }

            if (Input.GetKeyDown(KeyCode.I))
            {
                HealPotionsController.Instance.DoHeal();
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                SetJumpButtonDown();
            }
        }

        // The keyboard axis is handed on only when it changes, so an idle or held key neither
        // overwrites a button-set axis nor moves the hold count; a turn releases the old key first.
        int keyboardHorizontalInput = (int)Input.GetAxisRaw("Horizontal");

        if (keyboardHorizontalInput != _keyboardHorizontalInput)
        {
            // Example: going from -1 to 1 sends 0 and then 1, so the hold count goes 1, 0, 1
            // instead of climbing to 2.
            if (_keyboardHorizontalInput != 0 && keyboardHorizontalInput != 0)
                SetHorizontalInput(0);

            _keyboardHorizontalInput = keyboardHorizontalInput;

            SetHorizontalInput(keyboardHorizontalInput);
        }
    }
    #region SetMobileDataFromUI
    /// <summary>
    /// Each on-screen button setter only records a request, and HandleKeyboardInput consumes it
    /// within the time-scale check.
    /// </summary>
    public void SetRange()
    {
        _rangedRequested = true;
    }

    public void SetMelee()
    {
        _meleeRequested = true;
    }

    public void SetJump()
    {
        _jumpRequested = true;
    }
    #endregion

    private void SetOneWayJumpBelowDown()
    {
        OneWayJumpBelowDown = true;
    }

    public void SetGrabButtonDown()
    {
        GrabButtonDown = true;
    }

    /// <summary>
    /// Example: hold left, giving count 1 and axis -1. Then hold right, giving count 2, the ignore
    /// flag set, and axis 1. Releasing left drops the count to 1 and is swallowed, so the axis
    /// stays 1. Releasing right drops the count to 0 and sets the axis to 0.
    /// </summary>
    public void SetHorizontalInput(int horizontal)
    {
        if (_disabled)
            return;

        if (horizontal == 0)
        {
            // A release always lowers the count, even when the flag below then swallows it.
            --_holdingHorizontalInputCount;

            if (_ignoreNextHorizontalInputPointerUp)
            {
                _ignoreNextHorizontalInputPointerUp = false;

                return;
            }

            HorizontalInput = horizontal;
        }
        else
        {
            ++_holdingHorizontalInputCount;

            if (_holdingHorizontalInputCount > 1)
                _ignoreNextHorizontalInputPointerUp = true;

            // Fires only when starting from a standstill.
            if (HorizontalInput == 0 && OnHorizontalInputClick != null)
                OnHorizontalInputClick(horizontal);

            HorizontalInput = horizontal;
        }
    }

    public void SetJumpButtonDown()
    {
        JumpButtonDown = true;
    }

    public void SetMeleeAttackButtonDown()
    {
        MeleeAttackButtonDown = true;
    }

    public void SetRangedAttackButtonDown()
    {
        RangedAttackButtonDown = true;
    }
}
