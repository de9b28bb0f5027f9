/*
 * Packs an object's position, rotation, velocity, angular velocity and scale into a compact
 * network form, and interpolates or extrapolates between snapshots. Serialize first writes a byte
 * of flags from BuildBitFlags, then the quantised fields those flags allow. Deserialize reads the
 * same byte and mirrors that order exactly, so any change to one method must be matched in the
 * other. TransformFlags picks one of two layouts: full position and Euler rotation, or a
 * compressed quaternion with one axis of angular velocity. Scale is appended after either layout
 * only when IncludeScale is set. The comparer and ApproximatelyEqual let snapshots within small
 * tolerances count as the same.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FG.Common.ExtensionMethods;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    /// <summary>
    /// compactly encodes position, rotation, velocity, and angular
    /// velocity of transforms.
    /// </summary>
    public struct TransformData
    {
        /// <summary>
        /// Per-snapshot bits that record which components were worth sending. All eight bits of a
        /// byte are used and the value is written and read as one byte, so another flag would mean
        /// widening both BuildBitFlags' cast and the ReadByte in Deserialize.
        /// </summary>
        [Flags]
        private enum TransformDataBitFlags
        {
            HasRotationX = 1 << 0,
            HasRotationY = 1 << 1,
            HasRotationZ = 1 << 2,
            HasVelocity  = 1 << 3,
            HasVelocityY = 1 << 4,

            HasAngularVelocityX = 1 << 5,
            HasAngularVelocityY = 1 << 6,
            HasAngularVelocityZ = 1 << 7,
        }
        
        /// <summary>
        /// Euler angles within 0.178 degrees of 0 or 360 are not sent and come back as 0; for
        /// example an X angle of 359.9 is above 359.822, so it is dropped and arrives 0.1 degrees
        /// off. The 0 to 360 range matches what Quaternion.eulerAngles returns.
        /// </summary>
        public const float RotationAxisThreshold = 0.178f;
        public const float MinRotation = 0f;
        public const float MaxRotation = 360f;

        /// <summary>
        /// A velocity shorter than 0.08 is not sent at all and reads back as zero; components are
        /// quantised within plus or minus 80.
        /// </summary>
        public const float VelocityAxisThreshold = 0.08f;
        /// <summary>
        /// Squared so BuildBitFlags can compare against sqrMagnitude without a square root.
        /// </summary>
        public const float VelocityThresholdSqd = VelocityAxisThreshold * VelocityAxisThreshold;
        public const float MinVelocity = -80f;
        public const float MaxVelocity = 80f;
        
        /// <summary>
        /// Each angular velocity axis below 0.015 in absolute value is dropped on its own; kept
        /// axes are quantised within plus or minus 15.
        /// </summary>
        public const float AngularVelocityAxisThreshold = 0.015f;
        public const float MinAngularVelocity = -15f;
        public const float MaxAngularVelocity = 15f;
        
        /// <summary>
        /// World bounds used to quantise position into 48 bits. Each axis spans its own range: 512
        /// on X, 512 on Y (from -110 to 402) and 640 on Z, so Z gets the coarsest steps if bits are
        /// split evenly.
        /// </summary>
        public static readonly Vector3 MinPosition = new Vector3(-256f, -110f, -320f);
        public static readonly Vector3 MaxPosition = new Vector3( 256f,  402f,  320f);
        /// <summary>
        /// Lower bound is a hair below 0 and upper bound is 360, bracketing the eulerAngles range
        /// for the three-axis packed rotation.
        /// </summary>
        public static readonly Vector3 MinRotationVector = new Vector3(-Mathf.Epsilon, -Mathf.Epsilon, -Mathf.Epsilon);
        public static readonly Vector3 MaxRotationVector = new Vector3(MaxRotation, MaxRotation, MaxRotation);
        
        public static readonly Vector3 MinVelocityVector = new Vector3(MinVelocity, MinVelocity, MinVelocity);
        public static readonly Vector3 MaxVelocityVector = new Vector3(MaxVelocity, MaxVelocity, MaxVelocity);
        
        public static readonly Vector3 MinAngularVelocityVector = new Vector3(MinAngularVelocity, MinAngularVelocity, MinAngularVelocity);
        public static readonly Vector3 MaxAngularVelocityVector = new Vector3(MaxAngularVelocity, MaxAngularVelocity, MaxAngularVelocity);

        /// <summary>
        /// Equality comparer for collections that should merge snapshots which differ only within
        /// ApproximatelyEqual's tolerances.
        /// </summary>
        public class EqualWithCloseEnoughRotation : EqualityComparer<TransformData>
        {
            public override bool Equals(TransformData x, TransformData y)
            {
                return x.ApproximatelyEqual(y);
            }

            /// <summary>
            /// Every value shares one hash, so a dictionary or set using this comparer ends up
            /// calling Equals against each stored entry.
            /// </summary>
            public override int GetHashCode(TransformData obj)
            {
                // approximately equal values cannot be told apart by a finer hash
                return 0;
            }
        }

        /// <summary>
        /// Shared instance; the comparer keeps no state, so one object serves every caller.
        /// </summary>
        public static readonly EqualWithCloseEnoughRotation EqualWithCloseEnoughRotationInstance = new EqualWithCloseEnoughRotation();

        /// <summary>
        /// Only scale is absent from the flag byte; it travels separately and only under
        /// TransformFlags.IncludeScale.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 scale;

        /// <summary>
        /// Resets to a neutral transform with identity rotation and unit scale, unlike
        /// default(TransformData), whose rotation is the all-zero quaternion and whose scale is
        /// zero.
        /// </summary>
        public void Clear()
        {
            position = Vector3.zero;
            rotation = Quaternion.identity;
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
            scale = Vector3.one;
        }
        
        /// <summary>
        /// Component-wise comparison using the Vector3 equality operators; rotation is compared by
        /// QuaternionsEquivalent with a tolerance of 0.
        /// </summary>
        public bool Equals(TransformData other)
        {
            return position == other.position &&
                   MIVAREX.Utility.Maths.QuaternionsEquivalent(rotation, other.rotation, 0f) &&
                   velocity == other.velocity &&
                   angularVelocity == other.angularVelocity &&
                   scale == other.scale;
        }

        /// <summary>
        /// Tolerant comparison: positions, velocities, angular velocities and scales must lie
        /// within 0.01 units, measured as the length of the difference, and rotations within 0.05
        /// degrees.
        /// </summary>
        public bool ApproximatelyEqual(TransformData other)
        {
            // When other is exactly default(TransformData), the result is false even if this
            // instance is also default.
            if (Equals(default(TransformData), other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // For example positions (1, 0, 0) and (1.008, 0, 0) differ by 0.008 and pass; (1.02,
            // 0, 0) differs by 0.02 and fails.
            if (Mathf.Abs((position - other.position).magnitude) > 0.01f)
            {
                return false;
            }

            // Quaternion.Angle gives the angle in degrees between the two orientations, so
            // rotations 0.04 degrees apart still count as equal.
            if (Quaternion.Angle(rotation, other.rotation) > 0.05f)
            {
                return false;
            }

            if (Mathf.Abs((velocity - other.velocity).magnitude) > 0.01f)
            {
                return false;
            }

            if (Mathf.Abs((angularVelocity - other.angularVelocity).magnitude) > 0.01f)
            {
                return false;
            }

            if (Mathf.Abs((scale - other.scale).magnitude) > 0.01f)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///  Perform an inline linear interpolation between t=0 for transform1, and t=1 for transform2.
        /// </summary>
        /// <param name="transform1">Transform with lower time <paramref name="transform1Time"/></param>
        /// <param name="transform2">Transform with higher time <paramref name="transform2Time"/></param>
        public static void InterpolateTransforms(ref TransformData transform1, float transform1Time, ref TransformData transform2, float transform2Time, float t, out TransformData interpolatedTransform)
        {
            // Equal times would divide by zero below, so the later snapshot is returned as it is.
            if (transform2Time == transform1Time)
            {
                interpolatedTransform = transform2;
                return;
            }

            // Maps t onto the pair's time span; for times 1.0 and 1.1 with t = 1.05 this gives
            // 0.5. A t of 1.2 gives 2.0, and the unclamped lerp then extends past transform2
            // rather than stopping at it.
            var transformInterpTime = (t - transform1Time) / (transform2Time - transform1Time);

            // The out overload writes each field of the result directly, so no intermediate
            // TransformData is returned by value.
            LerpUnclamped(ref transform1, ref transform2, transformInterpTime, out interpolatedTransform);
            return;
        }

        /// <summary>
        /// Extrapolate a transform value using a velocity from the positive end t=1.
        /// </summary>
        /// <param name="transform">TransformData to be used for extrapolation.</param>
        /// <param name="transformTime">Time value of the transform where t=1.</param>
        /// <param name="t">Time value to extrapolate to.</param>
        public static void ExtrapolateFromVelocity(ref TransformData transform, float transformTime, float t, float maxExtrapolationTime, out TransformData interpolatedTransform)
        {
            // Time past the snapshot is clamped to between 0 and maxExtrapolationTime; a t earlier
            // than transformTime leaves the snapshot unchanged.
            float transformInterpTime = Mathf.Clamp(t - transformTime, 0, maxExtrapolationTime);

            // For example velocity (2, 0, 0), transformTime 10, t 10.3 and a maximum of 0.2 give
            // an offset of 0.2 seconds, moving X by 0.4.
            interpolatedTransform.position = transform.position + transform.velocity * transformInterpTime;
            interpolatedTransform.velocity = transform.velocity;
            interpolatedTransform.angularVelocity = transform.angularVelocity;
            // Only position is advanced; rotation is copied as it is and is not turned by
            // angularVelocity.
            interpolatedTransform.rotation = transform.rotation;
            interpolatedTransform.scale = transform.scale;
        }

        /// <summary>
        /// Perform an unclamped linear interpolation on all components of transform.
        /// </summary>
        public static TransformData LerpUnclamped(ref TransformData transform1, ref TransformData transform2, float t)
        {
            // Every component follows the same t; rotation uses an unclamped slerp, so t outside 0
            // to 1 continues the turn past either end.
            return new TransformData()
            {
                position        = Vector3.LerpUnclamped   (    transform1.position,        transform2.position,  t),
                velocity        = Vector3.LerpUnclamped   (    transform1.velocity,        transform2.velocity,  t),
                angularVelocity = Vector3.LerpUnclamped   (    transform1.angularVelocity, transform2.angularVelocity,  t),
                rotation        = Quaternion.SlerpUnclamped(    transform1.rotation,        transform2.rotation,  t),
                scale           = Vector3.LerpUnclamped   (    transform1.scale,           transform2.scale,     t),
            };
        }
        
        /// <summary>
        /// Perform an unclamped linear interpolation on all components of transform.
        /// Inlines the lerp for Vector3 and manually sets the result to avoid an additional temporary variable which returning by value might cause.
        /// </summary>
        public static TransformData LerpUnclampedInline(ref TransformData transform1, ref TransformData transform2, float t)
        {
            // Same result as LerpUnclamped, with each Vector3 lerp written out as v + (p - v) * t
            // per axis.
            TransformData result = new TransformData();

            {
                Vector3 v = transform1.position;
                Vector3 p = transform2.position;
                result.position = new Vector3( v.x + (p.x - v.x) * t,
                                               v.y + (p.y - v.y) * t,
                                               v.z + (p.z - v.z) * t);
            }
            {
                var v = transform1.velocity;
                var p = transform2.velocity;
                result.velocity = new Vector3( v.x + (p.x - v.x) * t,
                                               v.y + (p.y - v.y) * t,
                                               v.z + (p.z - v.z) * t);

            }
            {
                var v = transform1.angularVelocity;
                var p = transform2.angularVelocity;
                result.angularVelocity = new Vector3( v.x + (p.x - v.x) * t,
                                                      v.y + (p.y - v.y) * t,
                                                      v.z + (p.z - v.z) * t);

            }
            {
                var v = transform1.scale;
                var p = transform2.scale;
                result.scale = new Vector3( v.x + (p.x - v.x) * t,
                                            v.y + (p.y - v.y) * t,
                                            v.z + (p.z - v.z) * t);
            }

            // Rotation still uses Unity's unclamped slerp, as a linear blend of quaternions would
            // not stay unit length.
            result.rotation = Quaternion.SlerpUnclamped(transform1.rotation, transform2.rotation, t);

            return result;
        }

        /// <summary>
        /// Because result is an out parameter, every one of the five fields must be assigned before
        /// returning; adding a field to the struct means adding its lerp here.
        /// </summary>
        public static void LerpUnclamped(ref TransformData transform1, ref TransformData transform2, float t, out TransformData result)
        {
            {
                Vector3 v = transform1.position;
                Vector3 p = transform2.position;
                result.position = new Vector3( v.x + (p.x - v.x) * t,
                                               v.y + (p.y - v.y) * t,
                                               v.z + (p.z - v.z) * t);
            }
            {
                var v = transform1.velocity;
                var p = transform2.velocity;
                result.velocity = new Vector3( v.x + (p.x - v.x) * t,
                                               v.y + (p.y - v.y) * t,
                                               v.z + (p.z - v.z) * t);

            }
            {
                var v = transform1.angularVelocity;
                var p = transform2.angularVelocity;
                result.angularVelocity = new Vector3( v.x + (p.x - v.x) * t,
                                                      v.y + (p.y - v.y) * t,
                                                      v.z + (p.z - v.z) * t);

            }
            {
                var v = transform1.scale;
                var p = transform2.scale;
                result.scale = new Vector3( v.x + (p.x - v.x) * t,
                                            v.y + (p.y - v.y) * t,
                                            v.z + (p.z - v.z) * t);
            }

            result.rotation = Quaternion.SlerpUnclamped(transform1.rotation, transform2.rotation, t);
        }

        /// <summary>
        /// Runs the GDbg checks on each field, then throws ArgumentOutOfRangeException if rotation
        /// is not close enough to a unit quaternion.
        /// </summary>
        public void CheckIntegrity()
        {
            MIVAREX.Utility.GDbg.CheckIntegrityFast(position);
            MIVAREX.Utility.GDbg.CheckIntegrity(rotation, nameof(rotation));
            MIVAREX.Utility.GDbg.CheckIntegrityFast(velocity);
            MIVAREX.Utility.GDbg.CheckIntegrityFast(angularVelocity);
            MIVAREX.Utility.GDbg.CheckIntegrityFast(scale);

            // Squared length of the quaternion, which is 1 for a valid rotation.
            float magSqd = rotation.x * rotation.x +
                           rotation.y * rotation.y +
                           rotation.z * rotation.z +
                           rotation.w * rotation.w;
            float diff = Mathf.Abs(1.0f - magSqd);
            const float threshold = 0.001f; // decently high because we accept lower precision in our networked quaternions
            // A squared length of 0.9995 passes (difference 0.0005); 0.998 fails (difference
            // 0.002).
            if (diff > threshold)
            {
                throw new ArgumentOutOfRangeException(nameof(rotation) + " was not a unit quaternion");
            }
        }

        /// <summary>
        /// Must be called with the same TransformFlags that Serialize used, because those flags are
        /// not in the stream and decide which layout follows the flag byte.
        /// </summary>
        public void Deserialize(NetworkReader reader, TransformFlags transformFlags)
        {
            // The flag byte is always present, even in the single-rotation layout where it is read
            // but not used.
            var flags = (TransformDataBitFlags)reader.ReadByte();

            // Single-axis layout: only rotation and angular velocity are read, so position and
            // velocity keep whatever values this struct held before the call.
            if ((transformFlags & TransformFlags.JustXRotation) != 0)
            {
                DeserializeOneRotationOnly(reader, 0);
            }
            else if ((transformFlags & TransformFlags.JustYRotation) != 0)
            {
                DeserializeOneRotationOnly(reader, 1);
            }
            else if ((transformFlags & TransformFlags.JustZRotation) != 0)
            {
                DeserializeOneRotationOnly(reader, 2);
            }
            else
            {
                // Position always comes first in the full layout, packed into 48 bits within
                // MinPosition and MaxPosition.
                position = reader.ReadVector3CompactBounded48(MinPosition, MaxPosition);

                // Axes whose flag is clear stay at 0, which is how the values dropped by
                // BuildBitFlags' threshold are restored.
                var eulerAngles = new Vector3();
                // The number of set rotation flags picks the packing: all three share 32 bits, two
                // share 24 bits, one is read on its own.
                switch (flags & (TransformDataBitFlags.HasRotationX | TransformDataBitFlags.HasRotationY |
                                 TransformDataBitFlags.HasRotationZ))
                {
                    case TransformDataBitFlags.HasRotationX | TransformDataBitFlags.HasRotationY |
                         TransformDataBitFlags.HasRotationZ:
                        eulerAngles = reader.ReadVector3CompactBounded32(MinRotationVector, MaxRotationVector);
                        break;
                    case TransformDataBitFlags.HasRotationX | TransformDataBitFlags.HasRotationY:
                        reader.ReadFloatsFrom24(out eulerAngles.x, out eulerAngles.y, MinRotation, MaxRotation);
                        break;
                    case TransformDataBitFlags.HasRotationX | TransformDataBitFlags.HasRotationZ:
                        reader.ReadFloatsFrom24(out eulerAngles.x, out eulerAngles.z, MinRotation, MaxRotation);
                        break;
                    case TransformDataBitFlags.HasRotationY | TransformDataBitFlags.HasRotationZ:
                        reader.ReadFloatsFrom24(out eulerAngles.y, out eulerAngles.z, MinRotation, MaxRotation);
                        break;
                    case TransformDataBitFlags.HasRotationX:
                        eulerAngles.x = reader.ReadClampedFloat(MinRotation, MaxRotation);
                        break;
                    case TransformDataBitFlags.HasRotationY:
                        eulerAngles.y = reader.ReadClampedFloat(MinRotation, MaxRotation);
                        break;
                    case TransformDataBitFlags.HasRotationZ:
                        eulerAngles.z = reader.ReadClampedFloat(MinRotation, MaxRotation);
                        break;
                }

                // Rebuilding from Euler angles means the result can differ from the sender's
                // quaternion by the quantisation step and by any axis that was dropped.
                rotation = Quaternion.Euler(eulerAngles);

                // Reset before reading so a snapshot without the velocity flag reads back as
                // stationary rather than keeping old data.
                velocity = Vector3.zero;

                if ((flags & TransformDataBitFlags.HasVelocity) != 0)
                {
                    // With HasVelocityY all three axes share 32 bits; otherwise only X and Z are
                    // sent in 24 bits and Y stays 0.
                    if ((flags & TransformDataBitFlags.HasVelocityY) != 0)
                    {
                        velocity = reader.ReadVector3CompactBounded32(MinVelocityVector, MaxVelocityVector);
                    }
                    else
                    {
                        reader.ReadFloatsFrom24(out velocity.x, out velocity.z, MinVelocity, MaxVelocity);
                    }
                }

                // Reset so that axes without their flag read back as zero.
                angularVelocity = Vector3.zero;

                // Same packing choice as rotation: three axes in 32 bits, two in 24, one on its
                // own.
                switch (flags & (TransformDataBitFlags.HasAngularVelocityX | TransformDataBitFlags.HasAngularVelocityY |
                                 TransformDataBitFlags.HasAngularVelocityZ))
                {
                    case TransformDataBitFlags.HasAngularVelocityX | TransformDataBitFlags.HasAngularVelocityY |
                         TransformDataBitFlags.HasAngularVelocityZ:
                        angularVelocity = reader.ReadVector3CompactBounded32(MinAngularVelocityVector, MaxAngularVelocityVector);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityX | TransformDataBitFlags.HasAngularVelocityY:
                        reader.ReadFloatsFrom24(out angularVelocity.x, out angularVelocity.y, MinAngularVelocity, MaxAngularVelocity);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityX | TransformDataBitFlags.HasAngularVelocityZ:
                        reader.ReadFloatsFrom24(out angularVelocity.x, out angularVelocity.z, MinAngularVelocity, MaxAngularVelocity);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityY | TransformDataBitFlags.HasAngularVelocityZ:
                        reader.ReadFloatsFrom24(out angularVelocity.y, out angularVelocity.z, MinAngularVelocity, MaxAngularVelocity);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityX:
                        angularVelocity.x = reader.ReadClampedFloat(MinAngularVelocity, MaxAngularVelocity);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityY:
                        angularVelocity.y = reader.ReadClampedFloat(MinAngularVelocity, MaxAngularVelocity);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityZ:
                        angularVelocity.z = reader.ReadClampedFloat(MinAngularVelocity, MaxAngularVelocity);
                        break;
                }
            }

            // Scale falls back to one whenever it is absent, so snapshots without IncludeScale
            // always have unit scale.
            scale = Vector3.one;
            if ((transformFlags & TransformFlags.IncludeScale) != 0)
            {
                // The sender writes this boolean only when IncludeScale is set, and the vector
                // only when the boolean is true.
                var nonUnitScale = reader.ReadBoolean();

                if (nonUnitScale)
                {
                    scale = reader.ReadVector3Compact();
                }
            }
        }

        /// <summary>
        /// Writes the flag byte and then the fields in exactly the order Deserialize reads them;
        /// the layout flags are checked in the order X, Y, Z, so only the first set one takes
        /// effect.
        /// </summary>
        public void Serialize(NetworkWriter writer, TransformFlags transformFlags)
        {
            // Flags are built from the current values, so components near zero are left out of the
            // stream entirely.
            var bitFlags = BuildBitFlags();
            var flagsEnum = (TransformDataBitFlags) bitFlags;
            // Written even for the single-rotation layout, keeping the first byte present in both
            // layouts.
            writer.Write(bitFlags);

            // Single-axis layout: position and velocity are not written, and
            // SerializeOneRotationOnly throws if velocity is not zero.
            if ((transformFlags & TransformFlags.JustXRotation) != 0)
            {
                SerializeOneRotationOnly(writer, 0);
            }
            else if ((transformFlags & TransformFlags.JustYRotation) != 0)
            {
                SerializeOneRotationOnly(writer, 1);
            }
            else if ((transformFlags & TransformFlags.JustZRotation) != 0)
            {
                SerializeOneRotationOnly(writer, 2);
            }
            else
            {
                // Positions outside MinPosition to MaxPosition cannot be represented by this
                // bounded encoding.
                writer.WriteCompactBounded48(position, MinPosition, MaxPosition);

                // Converting to Euler angles gives values in 0 to 360, the range the bounded
                // writers below expect.
                var rotationEuler = rotation.eulerAngles;

                // Cases match Deserialize one for one; when no rotation flag is set nothing is
                // written and all angles read back as 0.
                switch (flagsEnum & (TransformDataBitFlags.HasRotationX | TransformDataBitFlags.HasRotationY | TransformDataBitFlags.HasRotationZ))
                {
                    case TransformDataBitFlags.HasRotationX | TransformDataBitFlags.HasRotationY | TransformDataBitFlags.HasRotationZ:
                        writer.WriteCompactBounded32(rotationEuler, MinRotationVector, MaxRotationVector);
                        break;
                    case TransformDataBitFlags.HasRotationX | TransformDataBitFlags.HasRotationY:
                        writer.WriteFloatsTo24(rotationEuler.x, rotationEuler.y, MinRotation, MaxRotation);
                        break;
                    case TransformDataBitFlags.HasRotationX | TransformDataBitFlags.HasRotationZ:
                        writer.WriteFloatsTo24(rotationEuler.x, rotationEuler.z, MinRotation, MaxRotation);
                        break;
                    case TransformDataBitFlags.HasRotationY | TransformDataBitFlags.HasRotationZ:
                        writer.WriteFloatsTo24(rotationEuler.y, rotationEuler.z, MinRotation, MaxRotation);
                        break;
                    case TransformDataBitFlags.HasRotationX:
                        writer.WriteClamped(rotationEuler.x, MinRotation, MaxRotation);
                        break;
                    case TransformDataBitFlags.HasRotationY:
                        writer.WriteClamped(rotationEuler.y, MinRotation, MaxRotation);
                        break;
                    case TransformDataBitFlags.HasRotationZ:
                        writer.WriteClamped(rotationEuler.z, MinRotation, MaxRotation);
                        break;
                }

                // Nothing is written when the velocity magnitude is below the threshold.
                if ((flagsEnum & TransformDataBitFlags.HasVelocity) != 0)
                {
                    if ((flagsEnum & TransformDataBitFlags.HasVelocityY) != 0)
                    {
                        writer.WriteCompactBounded32(velocity, MinVelocityVector, MaxVelocityVector);
                    }
                    else
                    {
                        // Y is dropped here: velocity (0, 0.07, 0.06) has a squared length of
                        // 0.0085, enough for HasVelocity, but |Y| = 0.07 is below 0.08, so only X
                        // and Z are sent and Y reads back as 0.
                        writer.WriteFloatsTo24(velocity.x, velocity.z, MinVelocity, MaxVelocity);
                    }
                }

                // note: compression scheme for angular velocity can be improved with some knowledge of the geometry of the
                // object to determine maximum angular velocity rather than basing off of the whole world, rather than computing
                // it with the definitely theoretical max angular velocity value like we do here

                switch (flagsEnum & (TransformDataBitFlags.HasAngularVelocityX | TransformDataBitFlags.HasAngularVelocityY | TransformDataBitFlags.HasAngularVelocityZ))
                {
                    case TransformDataBitFlags.HasAngularVelocityX | TransformDataBitFlags.HasAngularVelocityY | TransformDataBitFlags.HasAngularVelocityZ:
                        writer.WriteCompactBounded32(angularVelocity, MinAngularVelocityVector, MaxAngularVelocityVector);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityX | TransformDataBitFlags.HasAngularVelocityY:
                        writer.WriteFloatsTo24(angularVelocity.x, angularVelocity.y, MinAngularVelocity, MaxAngularVelocity);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityX | TransformDataBitFlags.HasAngularVelocityZ:
                        writer.WriteFloatsTo24(angularVelocity.x, angularVelocity.z, MinAngularVelocity, MaxAngularVelocity);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityY | TransformDataBitFlags.HasAngularVelocityZ:
                        writer.WriteFloatsTo24(angularVelocity.y, angularVelocity.z, MinAngularVelocity, MaxAngularVelocity);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityX:
                        writer.WriteClamped(angularVelocity.x, MinAngularVelocity, MaxAngularVelocity);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityY:
                        writer.WriteClamped(angularVelocity.y, MinAngularVelocity, MaxAngularVelocity);
                        break;
                    case TransformDataBitFlags.HasAngularVelocityZ:
                        writer.WriteClamped(angularVelocity.z, MinAngularVelocity, MaxAngularVelocity);
                        break;
                }
            }

            // Scale is checked against exactly one and its vector is sent only when it differs.
            if ((transformFlags & TransformFlags.IncludeScale) != 0)
            {
                // This boolean tells the reader whether a scale vector follows.
                var hasScale = scale != Vector3.one;

                writer.Write(hasScale);
                if (hasScale)
                {
                    writer.WriteCompact(scale);
                }
            }
        }

        /// <summary>
        /// Writes a compressed quaternion and then the angular velocity about axisIndex (0 = X, 1 =
        /// Y, 2 = Z) as a 16-bit half float. The other two angular velocity axes are checked by
        /// GDbg calls and not written.
        /// </summary>
        public void SerializeOneRotationOnly(NetworkWriter writer, int axisIndex)
        {
            MIVAREX.Utility.GDbg.assert(axisIndex >= 0 && axisIndex < 3, "bad axis index to SerializeOneRotationOnly");
            MIVAREX.Utility.GDbg.Implies(axisIndex == 0, MathUtils.PhysicsApproximately(angularVelocity.y, 0f), "Angular velocity on Y axis was non-zero, but object is only meant to rotate around X axis");
            MIVAREX.Utility.GDbg.Implies(axisIndex == 0, MathUtils.PhysicsApproximately(angularVelocity.z, 0f), "Angular velocity on Z axis was non-zero, but object is only meant to rotate around X axis");
            MIVAREX.Utility.GDbg.Implies(axisIndex == 1, MathUtils.PhysicsApproximately(angularVelocity.x, 0f), "Angular velocity on X axis was non-zero, but object is only meant to rotate around Y axis");
            MIVAREX.Utility.GDbg.Implies(axisIndex == 1, MathUtils.PhysicsApproximately(angularVelocity.z, 0f), "Angular velocity on Z axis was non-zero, but object is only meant to rotate around Y axis");
            MIVAREX.Utility.GDbg.Implies(axisIndex == 2, MathUtils.PhysicsApproximately(angularVelocity.x, 0f), "Angular velocity on X axis was non-zero, but object is only meant to rotate around Z axis");
            MIVAREX.Utility.GDbg.Implies(axisIndex == 2, MathUtils.PhysicsApproximately(angularVelocity.y, 0f), "Angular velocity on Y axis was non-zero, but object is only meant to rotate around Z axis");
            // This layout has no place for velocity, so a moving object is refused outright
            // instead of having its motion silently lost.
            if (velocity != Vector3.zero)
            {
                throw new ArgumentException("Velocity was non-zero, but object is only meant to rotate, not move");
            }

            // rotation
            MIVAREX.Utility.QuaternionCompression.WriteCompressedQuaternion(writer, rotation);

            // angular velocity
            writer.Write(Mathf.FloatToHalf(angularVelocity[axisIndex]));
        }

        /// <summary>
        /// Reads in the order SerializeOneRotationOnly wrote; axisIndex must match the writer's, or
        /// the angular velocity lands on the wrong axis.
        /// </summary>
        public void DeserializeOneRotationOnly(NetworkReader reader, int axisIndex)
        {
            rotation = MIVAREX.Utility.QuaternionCompression.ReadCompressedQuaternion(reader);
            // Cleared first so only the chosen axis carries a value.
            angularVelocity = Vector3.zero;
            angularVelocity[axisIndex] = Mathf.HalfToFloat(reader.ReadUInt16());
        }
        
        /// <summary>
        /// Decides which components are large enough to send; Serialize uses the result both as the
        /// first byte and to choose each packing.
        /// </summary>
        private byte BuildBitFlags()
        {
            var flags = (TransformDataBitFlags) 0;
            // Derived from the quaternion each time, so a rotation near a full turn shows up as
            // angles near 360 and is caught by the upper threshold test.
            var rotationEuler = rotation.eulerAngles;

            // Kept only when the angle is at least 0.178 and at most 359.822 degrees.
            if (rotationEuler.x >= RotationAxisThreshold && rotationEuler.x <= (MaxRotation - RotationAxisThreshold))
            {
                flags |= TransformDataBitFlags.HasRotationX;
            }

            if (rotationEuler.y >= RotationAxisThreshold && rotationEuler.y <= (MaxRotation - RotationAxisThreshold))
            {
                flags |= TransformDataBitFlags.HasRotationY;
            }

            if (rotationEuler.z >= RotationAxisThreshold && rotationEuler.z <= (MaxRotation - RotationAxisThreshold))
            {
                flags |= TransformDataBitFlags.HasRotationZ;
            }

            // Velocity is first tested as a whole; HasVelocityY is only ever set along with
            // HasVelocity.
            if (velocity.sqrMagnitude >= VelocityThresholdSqd)
            {
                flags |= TransformDataBitFlags.HasVelocity;
                // Y gets its own test so that mostly horizontal motion can use the cheaper
                // two-axis X and Z packing.
                if (Math.Abs(velocity.y) >= VelocityAxisThreshold)
                {
                    flags |= TransformDataBitFlags.HasVelocityY;
                }
            }
            
            // Each angular velocity axis is tested alone; for example (0.02, 0.01, 0) sets only
            // the X flag.
            if (Math.Abs(angularVelocity.x) >= AngularVelocityAxisThreshold)
            {
                flags |= TransformDataBitFlags.HasAngularVelocityX;
            }
            
            if (Math.Abs(angularVelocity.y) >= AngularVelocityAxisThreshold)
            {
                flags |= TransformDataBitFlags.HasAngularVelocityY;
            }
            
            if (Math.Abs(angularVelocity.z) >= AngularVelocityAxisThreshold)
            {
                flags |= TransformDataBitFlags.HasAngularVelocityZ;
            }

            // All eight flags fit within a byte, so the cast keeps every bit.
            return (byte) flags;
        }
    }
}
