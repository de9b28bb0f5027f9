/*
 * A carry object that, once it has been carried, makes its rigidbody non-kinematic again on a
 * logical LOD switch whenever it is not currently being carried.
 */
using FG.Common.LODs;
using UnityEngine;

namespace FG.Common
{
    [SelectionBase]
    public class StickyCarryObject : CarryObject
    {
        bool _beenCarriedAtLeastOnce = false;

        protected override void OnSwitchLogicalLod(LodLevel lodLevel)
        {
            base.OnSwitchLogicalLod(lodLevel);

            // Checked after the base switch, so it sees the kinematic state the base leaves; an
            // object never carried keeps that state.
            if (_beenCarriedAtLeastOnce && !IsBeingCarried && _rigidBody.isKinematic)
                _rigidBody.isKinematic = false;
        }

        public override void OnStartCarry(FallGuysCharacterController carriedBy)
        {
            base.OnStartCarry(carriedBy);

            _beenCarriedAtLeastOnce = true;
        }
    }
}
