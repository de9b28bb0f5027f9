/*
 * Idle no-clip state: each update it checks the no-clip task's request flag and switches to the
 * active state as soon as that flag is set.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character {
    public sealed class MotorFunctionNoClipStateInactive : MotorSystem.MotorFunctionState {
        private static readonly int noClipActiveState = GetID<MotorFunctionNoClipStateActive>();

        private MotorTaskNoClip _noClipTask;

        public MotorFunctionNoClipStateInactive() : base(false, false, false, false, false) { }

        protected override void Init() {
            base.Init();
            _noClipTask = GetTask<MotorTaskNoClip>();
        }

        public override int UpdateState() {
            // This is the same flag the active state checks, so the two states toggle on it.
            if (_noClipTask.isRequested)
            {
                return noClipActiveState;
            }
            return base.UpdateState(); 
        }
    }
}
