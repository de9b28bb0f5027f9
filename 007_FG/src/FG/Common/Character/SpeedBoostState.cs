/*
 * Holds a speed boost's validity, time range and multipliers, and moves them to and from network
 * streams or another state. The wire format is one boolean followed, only when it is true, by four
 * floats in this order: start, end, move multiplier, turn multiplier. Serialise and Deserialize
 * must keep that order.
 */
using UnityEngine.Networking;

namespace FG.Common.Character
{
    // Network state of a speed boost, written into and read from snapshots
    public sealed class SpeedBoostState
    {
        public bool  isValid             = false;
        /// <summary>
        /// The time fields default to float.MaxValue, but Clear and an invalid Deserialize set them
        /// to 0.
        /// </summary>
        public float startTime           = float.MaxValue;
        public float endTime             = float.MaxValue;
        public float moveSpeedMultiplier = 1.0f;
        public float turnSpeedMultiplier = 1.0f;

        public void Serialise(NetworkWriter writer)
        {
            writer.Write(isValid);
            if (isValid)
            {
                writer.Write(startTime);
                writer.Write(endTime);
                writer.Write(moveSpeedMultiplier);
                writer.Write(turnSpeedMultiplier);
            }
        }

        public void Deserialize(NetworkReader reader)
        {
            isValid = reader.ReadBoolean();
            // When the flag is false nothing more is read, so the fields fall back to no time
            // range and multipliers of 1.
            if (isValid)
            {
                startTime           = reader.ReadSingle();
                endTime             = reader.ReadSingle();
                moveSpeedMultiplier = reader.ReadSingle();
                turnSpeedMultiplier = reader.ReadSingle();
            }
            else
            {
                startTime           = 0.0f;
                endTime             = 0.0f;
                moveSpeedMultiplier = 1.0f;
                turnSpeedMultiplier = 1.0f;
            }
        }

        public void CopyTo(SpeedBoostState state)
        {
            state.isValid             = isValid;
            state.startTime           = startTime;
            state.endTime             = endTime;
            state.moveSpeedMultiplier = moveSpeedMultiplier;
            state.turnSpeedMultiplier = turnSpeedMultiplier;
        }

        public void Clear()
        {
            isValid             = false;
            startTime           = 0.0f;
            endTime             = 0.0f;
            moveSpeedMultiplier = 1.0f;
            turnSpeedMultiplier = 1.0f;
        }
    }
}
