/*
 * Holds a powerup's id, stack count, infinite-stack flag and duration, and sends them over the
 * network with Serialize and Deserialize. Those two methods must handle the fields in the same
 * order: uint, byte, bool, float. Comparison helpers check the state against another PowerupState
 * or a PowerupInstance; when the instance has no powerup asset, only the invalid id matches.
 * CopyChangesTo copies only when a field differs and reports whether it did, while
 * NetworkSnapshotCopyTo always copies. An id of zero marks an empty state, as Reset and IsValid
 * show.
 */
using System;
using UnityEngine;

using UnityEngine.Networking;

namespace FG.Common.Character
{
    [Serializable]
    public class PowerupState
    {
        public uint id;
        public byte stackCount;
        public bool hasInfiniteStacks;
        public float duration;

        /// <summary>
        /// Because this is virtual, an override can write extra fields, but its matching
        /// Deserialize must read them back in the same order.
        /// </summary>
        public virtual void Serialize( NetworkWriter writer )
        {
            writer.Write( id );
            writer.Write( stackCount );
            writer.Write( hasInfiniteStacks );
            writer.Write( duration );
        }

        public virtual void Deserialize( NetworkReader reader )
        {
            id = reader.ReadUInt32();
            stackCount = reader.ReadByte();
            hasInfiniteStacks = reader.ReadBoolean();
            duration = reader.ReadSingle();
        }

        public void Init( uint powerupId, byte powerupUses, float duration, bool hasInfiniteStacks = false )
        {
            id                = powerupId;
            stackCount        = powerupUses;
            this.hasInfiniteStacks = hasInfiniteStacks;
            this.duration  = duration;
        }

        public bool IsValid()
        {
            // Zero is the empty value that Reset assigns; any nonzero id counts as valid here,
            // whether or not an asset exists for it.
            return id != 0u;
        }

        public bool Equals( PowerupState other )
        {
            // Duration is compared with Mathf.Approximately, so tiny float rounding differences
            // still count as equal; the other fields must match exactly.
            return id == other.id && stackCount == other.stackCount && hasInfiniteStacks == other.hasInfiniteStacks
                && Mathf.Approximately( duration, other.duration );
        }

        public bool Equals( PowerupInstance instance )
        {
            var     powerup    = instance.GetPowerup();
            var     overrideId = instance.GetStackCount();
            float   dur        = instance.GetDuration();

            // With no powerup asset, only the invalid id counts as equal, and stack count and
            // duration are ignored.
            if( !powerup )
            {
                return id == PowerupSO.InvalidId;
            }
            return id == powerup.ID && stackCount == overrideId && hasInfiniteStacks == instance.HasInfiniteStacks()
                && Mathf.Approximately( duration, dur );
        }

        /// <summary>
        /// Determines if the input instance is the same type of powerup (i.e. PowerupSO asset) as this instance.
        /// </summary>
        public bool IsSameType( PowerupInstance instance )
        {
            var powerup = instance.GetPowerup();

            if( !powerup )
            {
                return id == PowerupSO.InvalidId;
            }

            return id == powerup.ID;
        }

        public bool IsSameStackCount( PowerupInstance instance )
        {
            return instance.HasInfiniteStacks() == hasInfiniteStacks && instance.GetStackCount() == stackCount;
        }

        public bool CopyChangesTo( PowerupState copyTo )
        {
            // Unlike Equals, duration is compared exactly here, so any float difference triggers a
            // copy and a true result.
            if( id                    != copyTo.id                    || stackCount != copyTo.stackCount ||
                hasInfiniteStacks != copyTo.hasInfiniteStacks || duration   != copyTo.duration )
            {
                copyTo.id                = id;
                copyTo.stackCount        = stackCount;
                copyTo.hasInfiniteStacks = hasInfiniteStacks;
                copyTo.duration          = duration;
                return true;
            }

            return false;
        }

        public void NetworkSnapshotCopyTo( PowerupState data )
        {
            data.id                = id;
            data.stackCount        = stackCount;
            data.hasInfiniteStacks = hasInfiniteStacks;
            data.duration          = duration;
        }

        public void Reset()
        {
            id                = 0u;
            stackCount        = 0;
            hasInfiniteStacks = false;
            duration          = 0.0f;
        }

        public override string ToString()
        {
            return $"id = {id}, stackCount = {stackCount}, isInfinite = {hasInfiniteStacks}, duration = {duration}";
        }
    }
}
