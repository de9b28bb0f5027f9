/*
 * Writes Rigidbody, HingeJoint, Animator and Animation state into a network stream. The
 * Deserialise extensions read the fields back in this same order, so any change here needs the
 * matching change there.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
	public static class GameObjectSerialiseExtensions
	{
		public static void Serialise(this Rigidbody rigidbody, NetworkWriter writer)
		{
			writer.Write(rigidbody.mass);
			writer.Write(rigidbody.isKinematic);
		}

		public static void Serialise(this HingeJoint hingeJoint, NetworkWriter writer)
		{
			writer.Write(hingeJoint.anchor);
			writer.Write(hingeJoint.axis);
			writer.Write(hingeJoint.autoConfigureConnectedAnchor);
			writer.Write(hingeJoint.connectedAnchor);
			writer.Write(hingeJoint.useMotor);
			// The motor fields follow only when the motor flag is true. Spring and limits use the
			// same flag-then-values pattern, so a disabled part costs a single boolean.
			if (hingeJoint.useMotor)
			{
				writer.Write(hingeJoint.motor.targetVelocity);
				writer.Write(hingeJoint.motor.force);
				writer.Write(hingeJoint.motor.freeSpin);
			}
			writer.Write(hingeJoint.useSpring);
			if (hingeJoint.useSpring)
			{
				writer.Write(hingeJoint.spring.damper);
				writer.Write(hingeJoint.spring.spring);
				writer.Write(hingeJoint.spring.targetPosition);
			}
			writer.Write(hingeJoint.useLimits);
			if (hingeJoint.useLimits)
			{
				writer.Write(hingeJoint.limits.bounciness);
				writer.Write(hingeJoint.limits.max);
				writer.Write(hingeJoint.limits.min);
				writer.Write(hingeJoint.limits.contactDistance);
				writer.Write(hingeJoint.limits.bounceMinVelocity);
			}
		}

		public static void Serialise(this Animator animator, NetworkWriter writer)
		{
			// The enabled state itself is not sent; false is always written, which clients apply
			// as disabled.
			writer.Write(false);
		}

		public static void Serialise(this Animation animation, NetworkWriter writer)
		{
			writer.Write(false);
		}
	}
}
