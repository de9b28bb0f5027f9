/*
 * Reads component state from a network stream into Rigidbody, HingeJoint, Animator and Animation
 * components. Each method reads its fields in the exact order the matching Serialise extension
 * writes them, so the two files must change together or every later read in the stream shifts.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
	public static class GameObjectDeserialiseExtensions
	{
		public static void Deserialise(this Rigidbody rigidbody, NetworkReader reader)
		{
			// Mass comes first, then the kinematic flag, mirroring the Rigidbody Serialise order.
			rigidbody.mass = reader.ReadSingle();
			rigidbody.isKinematic = reader.ReadBoolean();
		}

		public static void Deserialise(this HingeJoint hingeJoint, NetworkReader reader)
		{
			hingeJoint.anchor = reader.ReadVector3();
			hingeJoint.axis = reader.ReadVector3();
			hingeJoint.autoConfigureConnectedAnchor = reader.ReadBoolean();
			hingeJoint.connectedAnchor = reader.ReadVector3();
			hingeJoint.useMotor = reader.ReadBoolean();
			// The motor, spring and limit values are in the stream only when their flag was
			// written true, so each block is read only then. When a flag is false, the joint keeps
			// its existing motor, spring or limits.
			if (hingeJoint.useMotor)
			{
				JointMotor motor = default(JointMotor);
				motor.targetVelocity = reader.ReadSingle();
				motor.force = reader.ReadSingle();
				motor.freeSpin = reader.ReadBoolean();
				hingeJoint.motor = motor;
			}
			hingeJoint.useSpring = reader.ReadBoolean();
			if (hingeJoint.useSpring)
			{
				JointSpring spring = default(JointSpring);
				spring.damper = reader.ReadSingle();
				spring.spring = reader.ReadSingle();
				spring.targetPosition = reader.ReadSingle();
				hingeJoint.spring = spring;
			}
			hingeJoint.useLimits = reader.ReadBoolean();
			if (hingeJoint.useLimits)
			{
				JointLimits limits = default(JointLimits);
				limits.bounciness = reader.ReadSingle();
				limits.max = reader.ReadSingle();
				limits.min = reader.ReadSingle();
				limits.contactDistance = reader.ReadSingle();
				limits.bounceMinVelocity = reader.ReadSingle();
				hingeJoint.limits = limits;
			}
		}

		public static void Deserialise(this Animator animator, NetworkReader reader, bool isServer)
		{
			// The flag is always consumed, even on the server, so that any reads after this one
			// stay aligned.
			bool enabled = reader.ReadBoolean();
			if (!isServer)
			{
				// Only clients apply the flag, and Serialise always writes false, so this disables
				// the animator on clients.
				animator.enabled = enabled;
			}
		}

		public static void Deserialise(this Animation animation, NetworkReader reader, bool isServer)
		{
			// The flag is read for alignment in every case, but only clients apply it, as with
			// Animator.
			bool enabled = reader.ReadBoolean();
			if (!isServer)
			{
				animation.enabled = enabled;
			}
		}
	}
}
