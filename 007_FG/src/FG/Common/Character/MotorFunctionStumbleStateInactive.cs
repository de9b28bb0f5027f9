/*
 * Idle stumble state that watches for the character being knocked over and then switches to the
 * backwards stumble.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
    [FGResolve]
    public sealed class MotorFunctionStumbleStateInactive: MotorFunctionState
    {
        private static readonly int stumbleBackwardsStateId = GetID<MotorFunctionStumbleStateStumbleBackwards>();

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            OnlyUpdateIfResourcesAvailableFor(stumbleBackwardsStateId);
        }

        public override int UpdateState()
        {
            // The check needs more than 1.0 of active time and pin strength at or below the react
            // threshold. Asin(up.y) is the body's pitch above horizontal: upright gives 90°, up.y
            // = 0.5 gives 30°. A pitch at or below stumbleBackAngle triggers the stumble.
            if (TimeActiveLocal > 1.0f && MotorAgent.RagdollController.OverallPinStrength <= MotorAgent.CharacterData.pinThresholdToReact)
            {
                if (Mathf.Asin(MotorAgent.Character.CachedTransform.up.y) * Mathf.Rad2Deg <= MotorAgent.CharacterData.stumbleBackAngle)
                {
                    return stumbleBackwardsStateId;
                }
            }
            return base.UpdateState();
        }
    }
}
