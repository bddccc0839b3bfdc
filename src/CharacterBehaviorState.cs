/// <summary>
/// Shared store of a character's state flags, each with a public setter and no checks, plus derived
/// *Allowed properties that gate actions. Every gate is false while Dead, Gripping,
/// BouncingFromEnemy or Stunned is set. Beyond that, each gate adds its own blocks. GrippingAllowed
/// is false while already gripping, and CarryingPickupAllowed also needs Grounded. JumpingAllowed
/// and RunningAllowed fail during CinematicCameraMovement, and RunningAllowed also fails OnIce. The
/// gates are only as current as the code that sets the flags.
/// </summary>
public class CharacterBehaviorState : Singleton<CharacterBehaviorState>
{
    public bool Running { get; set; }

    public bool MeleeAttacking { get; set; }

    public bool RangedAttacking { get; set; }

    public bool Grounded { get; set; }

    public bool Gripping { get; set; }

    public bool Jumping { get; set; }

    public bool BouncingFromEnemy { get; set; }

    public bool CarryingPickup { get; set; }

    public bool Stunned { get; set; }

    public bool OnMovingPlatform { get; set; }

    public bool FrictionMaterial { get; set; }

    public bool Invulnerable { get; set; }

    // camera is moving from one position to another
    public bool CinematicCameraMovement { get; set; }

    // moving platform brings you with it
    public bool StickedToMovingPlatform { get; set; }

    public bool OnIce { get; set; }

    public bool Dead { get; set; }

    public bool IsFallingDown { get; set; }

    public bool CarryingPickupAllowed => !Dead && !MeleeAttacking && !RangedAttacking && Grounded &&!Gripping && !Jumping &&
                                         !BouncingFromEnemy &&
                                         !CarryingPickup && !Stunned;

    public bool GrippingAllowed => !Dead && !MeleeAttacking &&!RangedAttacking && !Gripping && !BouncingFromEnemy && !CarryingPickup &&
                                   !Stunned;

    public bool JumpingAllowed => !Dead && !MeleeAttacking && !Gripping && !BouncingFromEnemy &&
                                  !Stunned && !CinematicCameraMovement;

    public bool RunningAllowed => !Dead && !Gripping && !BouncingFromEnemy && !Stunned && !CinematicCameraMovement &&
        !OnIce;

    public bool MeleeAttackingAllowed => !Dead && !MeleeAttacking && !Gripping && !BouncingFromEnemy && !Stunned;

    public bool RangedAttackingAllowed => !Dead && !CarryingPickup && !RangedAttacking && !MeleeAttacking && !Gripping && !BouncingFromEnemy && !Stunned;

    protected override void Awake()
    {
        base.Awake();
    }
}
