/*
 * Lets the grounded player drop through a one-way platform on a downward swipe. It casts a ray
 * down from the first floor checker and turns off collision between the player and the platform it
 * hits.
 */
using UnityEngine;

public class OneWayPlatformMovement : MonoBehaviour
{
    private void Update()
    {
        if (!Singleton<PlayerInput>.Instance.OneWayJumpBelowDown || !Singleton<CharacterBehaviorState>.Instance.Grounded)
        {
            return;
        }

        RaycastHit hitFloor;

        // The ray reaches Dist plus 0.05 units and hits only the one-way platform layer, shifted
        // into its bit of a layer mask.
        if (Physics.Raycast(Singleton<PlayerMove>.Instance.FloorCheckers[0].position, Vector3.down, out hitFloor, Singleton<PlayerMove>.Instance.Dist + 0.05f, 1 << Singleton<PlayerMove>.Instance.OneWayPlatformLayer))
        {
            Physics.IgnoreCollision(Singleton<PlayerMove>.Instance.Collider, hitFloor.collider);
        }
    }
}
