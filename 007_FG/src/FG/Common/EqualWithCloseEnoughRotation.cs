/*
 * Decides whether two NetObjectSpawnData records describe the same spawn: every compared field
 * must match exactly, except rotation, which passes if Maths.QuaternionsEquivalent accepts the two
 * rotations within a 0.05 tolerance.
 */
using MIVAREX.Utility;

namespace FG.Common
{
    public class EqualWithCloseEnoughRotation : System.Collections.Generic.EqualityComparer<NetObjectSpawnData>
    {
        public override bool Equals(NetObjectSpawnData x, NetObjectSpawnData y)
        {
            if (!x.NetID.Equals(y.NetID))
                return false;
            if (x.SpawnObjectType != y.SpawnObjectType)
                return false;
            if (x.PrefabHash != y.PrefabHash)
                return false;
            if (!x.Position.Equals(y.Position))
                return false;
            if (!x.Scale.Equals(y.Scale))
                return false;
            if (!x.SyncTransform.Equals(y.SyncTransform))
                return false;
            if (x.CreationMode != y.CreationMode)
                return false;
            if (!x.LodControllerBehaviour.Equals(y.LodControllerBehaviour))
                return false;
            if (!x.RmiIdentifier.Equals(y.RmiIdentifier))
                return false;
            if (!x.UseUnifiedSetup.Equals(y.UseUnifiedSetup))
                return false;
            if (!x.LodControllerBehaviour.Equals(y.LodControllerBehaviour))
                return false;
            if (!x.AdditionalSpawnData.Equals(y.AdditionalSpawnData))
                return false;
            if (!Maths.QuaternionsEquivalent(x.Rotation, y.Rotation, 0.05f))
                return false;

            return true;
        }

        public override int GetHashCode(NetObjectSpawnData obj)
        {
            // Hashing NetID alone keeps the hash consistent with Equals. Any two records that
            // Equals accepts share a NetID, and so a hash. Records that differ only by a small
            // rotation still land in the same bucket, which a rotation-based hash could not
            // guarantee.
            return obj.NetID.GetHashCode();
        }
    }
}
