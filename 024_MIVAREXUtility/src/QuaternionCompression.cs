using UnityEngine;
using UnityEngine.Networking;

namespace MIVAREX.Utility
{
    /// <summary>
    /// This class provides 'extension functions' for both the NetworkReader and NetworkWriter classes.
    /// It adds methods that allow reading and writing of compressed Quaternion values.
    /// The user continues to have the option to read and write full fat Quaternion values
    /// using the functionality provided by the UNET MessageBase pattern and NetworkWriter class.
    /// </summary>
    public static class QuaternionCompression
    {
        /// <summary>
        /// Maps a component in [-1, 1] onto the short range. For example, 0.5 becomes 16383 after
        /// truncation, about 3e-5 per step.
        /// </summary>
        private const float PrecisionMul = 32767f;
        private const float InvPrecisionMul = 1f / 32767f;
        /// <summary>
        /// Used by the NetworkWriter to write a compressed version of the quaternion.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="quat"></param>
        public static void WriteCompressedQuaternion( this NetworkWriter writer, Quaternion quat)
        {
            // this is not possible and would just cause engine errors.
            if ( quat.x == 0.0 && quat.y == 0.0 && quat.z == 0.0 && quat.w == 0.0 )
            {
                // Callers must pass a non-zero, normalized quaternion.
                throw new System.ArgumentException("Quaternion was zero, and can't be serialized", nameof(quat));
            }

            // Determine component with maximum absolute value
            float absX = Mathf.Abs(quat.x);
            float absY = Mathf.Abs(quat.y);
            float absZ = Mathf.Abs(quat.z);
            float absW = Mathf.Abs(quat.w);

            byte maxInd = 0; // 0 = x, 1 = y, 2 = z, 3 = w
            float maxVal = absX;
            // q and -q are the same rotation. Flipping by sign makes the dropped component
            // positive, so the reader can rebuild it as a positive root.
            float sign = quat.x < 0 ? -1 : 1;

            // Strict > means ties keep the earlier component.
            if ( absY > maxVal )
            {
                maxInd = 1;
                maxVal = absY;
                sign = quat.y < 0 ? -1 : 1;
            }

            if ( absZ > maxVal )
            {
                maxInd = 2;
                maxVal = absZ;
                sign = quat.z < 0 ? -1 : 1;
            }

            if ( absW > maxVal )
            {
                maxInd = 3;
                maxVal = absW;
                sign = quat.w < 0 ? -1 : 1;
            }

            // The value being ~1 within the precision of the instrument suggests the other values are zero
            // No need to send them, as you can infer their value zero from that.
            if ( Mathf.Approximately(maxVal, 1f) )
            {
                // A single byte from 4 to 7 marks a pure-axis quaternion. A value near -1 also
                // lands here and is rebuilt as +1, which is the same rotation.
                writer.Write((byte) (maxInd + 4));
            }
            else
            {
                // compress the quaternion values into shorts
                short a = 0, b = 0, c = 0;
                // The three remaining components keep x, y, z, w order, and the reader relies on
                // that order. Example: (0.1, 0.2, 0.3, 0.927) sends index 3, then 3276, 6553,
                // 9830, seven bytes in all.
                switch ( maxInd )
                {
                    case 0:
                        a = (short) ((quat.y * sign) * PrecisionMul);
                        b = (short) ((quat.z * sign) * PrecisionMul);
                        c = (short) ((quat.w * sign) * PrecisionMul);
                        break;
                    case 1:
                        a = (short) ((quat.x * sign) * PrecisionMul);
                        b = (short) ((quat.z * sign) * PrecisionMul);
                        c = (short) ((quat.w * sign) * PrecisionMul);
                        break;
                    case 2:
                        a = (short) ((quat.x * sign) * PrecisionMul);
                        b = (short) ((quat.y * sign) * PrecisionMul);
                        c = (short) ((quat.w * sign) * PrecisionMul);
                        break;
                    default:
                        a = (short) ((quat.x * sign) * PrecisionMul);
                        b = (short) ((quat.y * sign) * PrecisionMul);
                        c = (short) ((quat.z * sign) * PrecisionMul);
                        break;
                }
                writer.Write(maxInd);
                writer.Write(a);
                writer.Write(b);
                writer.Write(c);
            }
        }

        /// <summary>
        /// Used by the NetworkReader to read back the compressed quaternion.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static Quaternion ReadCompressedQuaternion( this NetworkReader reader )
        {
            var maxCompIndex = reader.ReadByte();
            if ( maxCompIndex >= 4 && maxCompIndex <= 7 )
            {
                // quaternion values were large enough to warrant not sending the other fields.
                var x = maxCompIndex == 4 ? 1f : 0f;
                var y = maxCompIndex == 5 ? 1f : 0f;
                var z = maxCompIndex == 6 ? 1f : 0f;
                var w = maxCompIndex == 7 ? 1f : 0f;
                return new Quaternion(x, y, z, w);
            }

            // read shorts back and prepare
            var a = reader.ReadInt16() * InvPrecisionMul;
            var b = reader.ReadInt16() * InvPrecisionMul;
            var c = reader.ReadInt16() * InvPrecisionMul;

            // Rebuilds the dropped component from unit length. Those shorts give r = sqrt(1 -
            // 0.14) ≈ 0.927. A sum of squares above 1 yields NaN.
            var r = Mathf.Sqrt(1 - (a * a + b * b + c * c));

            switch ( maxCompIndex )
            {
                case 0: return new Quaternion(r, a, b, c);
                case 1: return new Quaternion(a, r, b, c);
                case 2: return new Quaternion(a, b, r, c);
                default: return new Quaternion(a, b, c, r);
            }
        }
    }
}
