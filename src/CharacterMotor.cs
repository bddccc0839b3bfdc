/*
 * Drives a Rigidbody-based character. Awake sets the body's constraints and gives the collider a
 * zero-friction material if it only has the default one. After that, callers push the body toward
 * a point with MoveTo, turn it to face its velocity with RotateToVelocity, and damp or cap its
 * speed with ManageSpeed. MoveTo stores the squared distance to the target in SqrDistanceToTarget
 * and sets the Running flag on an optional CharacterBehaviorState on the same object. The
 * five-argument ManageSpeed reads stun and moving-platform state from the CharacterBehaviorState
 * singleton and otherwise falls back to the three-argument version.
 */
#region

using UnityEngine;

#endregion

[RequireComponent(typeof (Rigidbody))]
public class CharacterMotor : MonoBehaviour
{
	/// <summary>
	/// Read only in Awake, so changing it at runtime has no effect; when true, Z position is also
	/// frozen, keeping motion in the XY plane.
	/// </summary>
	public bool sidescroller = false;

	[HideInInspector] public Vector3 currentSpeed;
	[HideInInspector] public float SqrDistanceToTarget;

	private Rigidbody rigid;
	private CharacterBehaviorState _characterBehaviorState;

	private void Awake()
	{
		rigid = GetComponent<Rigidbody>();
		// May be null; MoveTo checks it before setting Running.
		_characterBehaviorState = GetComponent<CharacterBehaviorState>();

		rigid.interpolation = RigidbodyInterpolation.None;

		if (sidescroller)
		{
			rigid.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		}
		else
		{
			rigid.constraints = RigidbodyConstraints.FreezeRotation;
		}

		// A zero-friction material replaces the collider's material only when it still has the
		// default material's name, so a material assigned in the editor is kept.
		if (GetComponent<Collider>().material.name == "Default (Instance)")
		{
			var mat = new PhysicMaterial();
			mat.name = "Frictionless";
			// Multiply combine with zero friction makes contact friction zero against any other
			// material, because 0 times anything is 0.
			mat.frictionCombine = PhysicMaterialCombine.Multiply;
			mat.bounceCombine = PhysicMaterialCombine.Multiply;
			mat.dynamicFriction = 0f;
			mat.staticFriction = 0f;
			GetComponent<Collider>().material = mat;
			Debug.LogWarning("No physics material found for CharacterMotor, a frictionless one has been created and assigned " + gameObject, transform);
		}
	}

	/// <summary>
	/// Returns true once within stopDistance and false while still pushing. Comparing squared
	/// values avoids a square root: with stopDistance 2 and a heading of length 3, 9 &gt; 4, so it
	/// keeps moving.
	/// </summary>
	public bool MoveTo(Vector3 destination, float acceleration, float stopDistance, bool ignoreY, bool useDeltaTime = true)
	{
		Vector3 heading = destination - transform.position;
		if (ignoreY)
		{
			heading.y = 0;
		}

		SqrDistanceToTarget = heading.sqrMagnitude;
		if (SqrDistanceToTarget <= stopDistance * stopDistance)
		{
			if (_characterBehaviorState != null)
			{
				_characterBehaviorState.Running = false;
			}
			return true; //stop
		}
		if (_characterBehaviorState != null)
		{
			_characterBehaviorState.Running = true;
		}
		//Accelerate the rigidbody towards the target, sidescroller mode can change Y value
		//deltaTime when in update, fixeddeltatime when in fixedupdate
		if (useDeltaTime)
		{
			// VelocityChange ignores mass, and the heading is normalized, so each call adds
			// exactly acceleration * deltaTime of speed whatever the distance, e.g. 20 * 0.02 =
			// 0.4 units/s.
			rigid.AddForce(heading.normalized * acceleration * Time.deltaTime, ForceMode.VelocityChange);
		}
		else
		{
			rigid.AddForce(heading.normalized * acceleration * Time.fixedDeltaTime, ForceMode.VelocityChange);
		}

		return false; //still moving...
	}

	public void RotateToVelocity(float turnSpeed, bool ignoreY)
	{
		Vector3 moveDir;
		if (ignoreY)
		{
			moveDir = new Vector3(rigid.velocity.x, 0, rigid.velocity.z);
		}
		else
		{
			moveDir = rigid.velocity;
		}

		//Rotate the character model to face the movement direction
		if (moveDir.sqrMagnitude > 0.1)
		{
			Quaternion rot = Quaternion.LookRotation(moveDir);
			// The blend factor grows with squared speed, so faster movement turns quicker; Slerp
			// clamps it to 1, e.g. sqrMagnitude 4, turnSpeed 5, deltaTime 0.02 gives 2, which
			// snaps fully to the heading.
			Quaternion newRot = Quaternion.Slerp(transform.rotation, rot, moveDir.sqrMagnitude * turnSpeed * turnSpeed * Time.deltaTime);
			rigid.MoveRotation(newRot);
		}
	}

	/// <summary>
	/// Drag proportional to velocity: each call removes deceleration * fixedDeltaTime of the
	/// current velocity, e.g. 10 * 0.02 = 20%, so it is meant for FixedUpdate. With ignoreY,
	/// vertical velocity is left undamped.
	/// </summary>
	public void ManageSpeed(float deceleration, float maxSpeed, bool ignoreY)
	{
		currentSpeed = rigid.velocity;
		if (ignoreY)
		{
			currentSpeed.y = 0;
		}

		//Ignore if not moving
		if (currentSpeed.sqrMagnitude > 0)
		{
			//Reduce the velocity
			rigid.AddForce(currentSpeed * -1 * deceleration * Time.fixedDeltaTime, ForceMode.VelocityChange);

			//Cap the speed to a maximum speed
			if (rigid.velocity.sqrMagnitude > maxSpeed * maxSpeed)
			{
				// Above maxSpeed the same drag is applied a second time in this call, so speed
				// falls back toward the cap over several steps rather than being clamped.
				rigid.AddForce(currentSpeed * -1 * deceleration * Time.fixedDeltaTime, ForceMode.VelocityChange);
			}
		}
	}

	/// <summary>
	/// When stunned, or when grounded with no horizontal input, X velocity is zeroed at once so the
	/// character stops without sliding; on a platform, in the air or with input, normal drag
	/// applies. Y and Z velocity are kept in every branch.
	/// </summary>
	public void ManageSpeed(float deceleration, float maxSpeed, bool ignoreY, float horizontalInput, bool grounded)
	{
		// Reads the static singleton, not the component cached in Awake.
		if (CharacterBehaviorState.Instance.Stunned)
		{
			rigid.velocity = new Vector3(0, rigid.velocity.y, rigid.velocity.z);
		}
		else if (CharacterBehaviorState.Instance.OnMovingPlatform)
		{
			ManageSpeed(deceleration, maxSpeed, ignoreY);
		}
		else if (!grounded || horizontalInput != 0)
		{
			ManageSpeed(deceleration, maxSpeed, ignoreY);
		}
		else if (rigid.velocity.x != 0)
		{
			rigid.velocity = new Vector3(0, rigid.velocity.y, rigid.velocity.z);
		}
	}
}
