/*
 * Singleton registry of powerup assets, a per-type pool of pickup balloons and a map of registered
 * powerup pickups. Awake gives each listed asset an ID from its list position and indexes it by
 * that ID. Balloons are built from an asset's PickupSpawnBalloon, handed out from a stack when one
 * is pooled, and returned inactive under this object up to a fixed cap. Pickups are keyed by the
 * numeric form of their joint target identifier, and invalid identifiers are never registered,
 * removed or looked up.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public class PowerupCollectionManager : Singleton<PowerupCollectionManager>
    {
        /// <summary>
        /// Order matters: an asset's ID is its index plus one, so reordering the list changes the
        /// IDs.
        /// </summary>
        [SerializeField] private List<PowerupSO> _powerups = null;

        private readonly Dictionary<uint, PowerupSO> _powerupSOIdLookup = new Dictionary<uint, PowerupSO>();
        private readonly Dictionary<uint, Stack<PowerupBalloon>> _powerupBalloonsPool = new Dictionary<uint, Stack<PowerupBalloon>>();
        private readonly Dictionary<uint, IPowerupPickup> _powerupPickups = new Dictionary<uint, IPowerupPickup>();

        /// <summary>
        /// Cap per powerup type; a balloon returned to a full stack is destroyed instead.
        /// </summary>
        const int MaxPooledBalloons = 6;

        void Awake()
        {
            for(uint i = 0; i < _powerups.Count; i++)
            {
                var powerupSO = _powerups[(int)i];
                // Ids start from 1 as unassigned ids are of value 0
                powerupSO.InitId(i + 1);
                _powerupSOIdLookup.Add(powerupSO.ID, powerupSO);
            }
        }

        public bool TryGetPowerupById(uint id, out PowerupSO powerupSO)
        {
            return _powerupSOIdLookup.TryGetValue(id, out powerupSO);
        }
        
        public void PrewarmPowerupBalloon(uint powerupId, int prewarmCount)
        {
            // Each balloon is created and pooled at once; an unknown ID creates nothing, and
            // balloons beyond the cap of six are destroyed again.
            for (int i = 0; i < prewarmCount; i++)
            {
                var balloon = CreateNewPowerupBalloon(powerupId);
                if (balloon != null)
                {
                    ReturnPowerupBalloonToPool(balloon);
                }
            }
        }

        public bool IsPowerupBalloonPrewarmed(uint powerupId)
        {
            // True only when at least one balloon of this type is waiting in the pool.
            return (_powerupBalloonsPool.TryGetValue(powerupId, out var powerupbaloon) && powerupbaloon.Count > 0);
        }

        public PowerupBalloon GetPowerupBalloon(uint powerupId)
        {
            if (_powerupBalloonsPool.TryGetValue(powerupId, out var pool)
                && pool != null
                && pool.Count > 0)
            {
                // A popped balloon is still inactive and parented under this manager, as
                // DoReturnBalloonToPool left it.
                return pool.Pop();
            }
            // Falls back to a new instance when the pool is empty or missing; this gives null for
            // an ID with no registered asset.
            return CreateNewPowerupBalloon(powerupId);
        }

        public void ReturnPowerupBalloonToPool(PowerupBalloon balloon)
        {
            if (_powerupBalloonsPool.TryGetValue(balloon.PowerupTypeId, out var pool))
            {
                if (pool.Count < MaxPooledBalloons)
                {
                    DoReturnBalloonToPool(balloon, pool);
                }
                else
                {
                    Destroy(balloon.gameObject);
                }
            }
            else
            {
                // The first return for a type creates its stack with room for the cap.
                var newPool = new Stack<PowerupBalloon>(MaxPooledBalloons);
                DoReturnBalloonToPool(balloon, newPool);
                _powerupBalloonsPool.Add(balloon.PowerupTypeId, newPool);
            }
        }

        public void ClearPowerupBalloonsPools()
        {
            if (_powerupBalloonsPool != null)
            {
                var pools = _powerupBalloonsPool.Values;
                foreach (var pool in pools)
                {
                    foreach (var pooledBalloon in pool)
                    {
                        Destroy(pooledBalloon.gameObject);
                    }
                }

                // Both the pooled balloons and their stacks are dropped, so the next return for
                // any type builds a new stack.
                _powerupBalloonsPool.Clear();
            }
        }

        private void DoReturnBalloonToPool(PowerupBalloon balloon, Stack<PowerupBalloon> pool)
        {
            // Pooled balloons wait inactive under the manager's transform until handed out again.
            balloon.transform.parent = transform;
            balloon.gameObject.SetActive(false);
            pool.Push(balloon);
        }

        private PowerupBalloon CreateNewPowerupBalloon(uint powerupId)
        {
            if (!TryGetPowerupById(powerupId, out var newPowerup))
            {
                return null;
            }

            var newBalloon = Instantiate(newPowerup.PickupSpawnBalloon);
            // The balloon is given its powerup ID; a later return selects a pool by the balloon's
            // PowerupTypeId.
            newBalloon.Init(powerupId);
            return newBalloon;
        }

        public void RegisterPowerupPickup(IPowerupPickup pickup, JointTargetDescription jointTargetDescription)
        {
            MIVAREXNetID pickupIdentifier = jointTargetDescription.objectIdentifier;
            if (!pickupIdentifier.IsValid())
            {
                MIVAREX.Utility.GDbg.DebugLogWarning($"[{nameof(PowerupCollectionManager)}] Couldn't register PowerupPickup [{pickup}], identifier is not valid");
                return;
            }
            // The network ID is cast to uint to key the dictionary; a second registration under
            // the same ID is ignored and the first pickup stays.
            uint pickupId = (uint) pickupIdentifier;
            if (!_powerupPickups.ContainsKey(pickupId))
            {
                _powerupPickups.Add(pickupId, pickup);
            }
        }

        public void UnregisterPowerupPickup(JointTargetDescription jointTargetDescription)
        {
            MIVAREXNetID pickupIdentifier = jointTargetDescription.objectIdentifier;
            if (!pickupIdentifier.IsValid())
            {
                MIVAREX.Utility.GDbg.DebugLogWarning("[PowerupCollectionManager] Couldn't Unregister PowerupPickup, identifier is not valid");
                return;
            }
            // Removing an ID that was never registered does nothing.
            _powerupPickups.Remove((uint) pickupIdentifier);
        }

        public bool TryGetPowerupPickupByJointTargetDescription(JointTargetDescription jointTargetDescription, out IPowerupPickup powerupPickup)
        {
            MIVAREXNetID pickupIdentifier = jointTargetDescription.objectIdentifier;
            if (!pickupIdentifier.IsValid())
            {
                powerupPickup = null;
                return false;
            }
            return _powerupPickups.TryGetValue((uint) pickupIdentifier, out powerupPickup);
        }
    }
}
