/*
 * Offline variant of the carry motor function that picks carry objects from trigger overlaps
 * itself and keeps the chosen one locally. CheckForObjectToCarry stores the first suitable
 * CarryObject, and FindObjectForCarryTarget returns that stored object whatever target it is
 * given. The carry state reuses the base carry state's identifiers, leaves when the carry task is
 * no longer requested or the function is tussled, and reports carrying stats for a locally
 * controlled agent about once per second.
 */
using FG.Common.Character;
using UnityEngine;
using UnityEngine.AI;
using MotorSystem = FG.Common.Character.MotorSystem;

namespace FG.Common
{
    public class OfflineMotorFunctionCarry : MotorFunctionCarry
    {
        private CarryObject _carryObject;

        /// <summary>
        /// Offline inactive and carry states take the place of the base ones, while the tussled
        /// state is shared.
        /// </summary>
        public OfflineMotorFunctionCarry() { _originalStates = new MotorSystem.MotorFunctionState[] {new OfflineMotorFunctionCarryStateInactive(), new OfflineMotorFunctionCarryStateCarry(), new MotorFunctionCarryStateTussled()}; }

        protected override void OnPostInit()
        {
            base.OnPostInit();
            // Takes the ID of MotorFunctionCarry rather than of this type, so lookups by the base
            // carry type resolve to this function.
            ID = MotorSystem.MotorFunction.GetID<MotorFunctionCarry>();
        }

        public override CarryObject FindObjectForCarryTarget(CarryTarget carryTarget) => _carryObject;

        public override bool CheckForObjectToCarry(TriggerTracker triggerTracker)
        {
            foreach ( Collider collider in triggerTracker.Colliders )
            {
                if (collider == null) { continue; }

                var carryTransform = collider.transform.parent;
                if (carryTransform == null) { continue; }

                var carryObject = carryTransform.GetComponent<CarryObject>();
                // The first collider whose parent holds a CarryObject that is not carried, not
                // immune and not blocked wins; later colliders are not examined.
                if (carryObject && !carryObject.IsBeingCarried && !carryObject.IsImmune && CheckNoObstaclesInBetween(carryObject.CachedTransform))
                {
                    _carryObject = carryObject;
                    return true;
                }
            }

            // When nothing qualifies, the stored object and the carry target are both cleared.
            _carryObject = null;
            carryTarget.Clear();
            return false;
        }
    }

    public class OfflineMotorFunctionCarryStateCarry : MotorFunctionCarryStateCarry
    {
        public OfflineMotorFunctionCarryStateCarry()
        {
            // Uses the base carry state's type hash as its ID, so transitions aimed at the base
            // carry state land here.
            _cachedId = typeof(MotorFunctionCarryStateCarry).GetHashCode();
        }

        public override int UpdateState()
        {
            _carryingTime += Time.deltaTime;

            if (!_carryTask.isRequested)
            {
                return InactiveStateID();
            }

            var carry = this.GetMotorFunction<OfflineMotorFunctionCarry>();

            if (carry.Tussled)
            {
                return tussledCarryStateId;
            }

            // After at least one second of carrying, a locally controlled agent broadcasts time,
            // type and distance, then resets both counters; otherwise the state returns -1 instead
            // of a state ID.
            if (MotorAgent.IsControlledLocally && _carryingTime >= 1)
            {
                Events.Broadcaster.Instance.Broadcast(LocalPlayerCarriedEventHandler.Init(_carryingTime, _carryType, _carryDistance));
                _carryingTime = 0;
                _carryDistance = 0;
            }

            return -1;
        }
    }
}
