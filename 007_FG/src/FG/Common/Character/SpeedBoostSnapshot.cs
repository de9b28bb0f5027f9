/*
 * Wraps one SpeedBoostState with a flag that marks whether the snapshot carries boost data.
 * Serialize writes only the inner state, while Deserialize sets the flag to true whatever the
 * state says.
 */
using UnityEngine.Networking;

namespace FG.Common.Character 
{
    // Snapshot should hold data that is expected to be non-deterministic and should be synced/modified with server
    public sealed class SpeedBoostSnapshot
    {
        public readonly SpeedBoostState speedBoost;
        public          bool            IsValid = false;

        public SpeedBoostSnapshot()
        {
            this.speedBoost = new SpeedBoostState();
        }

        /// <summary>
        /// Clears only the flag; the inner state keeps its values.
        /// </summary>
        public void Refurbish()
        {
            this.IsValid = false;
        }

        public void Serialize(NetworkWriter writer)
        {
            speedBoost.Serialise(writer);
        }

        public void Deserialize(NetworkReader reader)
        {
            IsValid = true;
            speedBoost.Deserialize(reader);
        }

        /// <summary>
        /// Copies the flag and all five state fields.
        /// </summary>
        public void NetworkSnapshotCopyTo(SpeedBoostSnapshot state)
        {
            state.IsValid = this.IsValid;
            speedBoost.CopyTo(state.speedBoost);
        }
    }
} 
