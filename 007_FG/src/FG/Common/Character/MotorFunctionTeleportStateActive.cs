/*
 * Active teleport state. Begin raises a despawn effect at the old spot, and for the local player
 * broadcasts a respawn event and forces it out of a vactube. On the controlling side or server it
 * clears the portal fail-safe. It then makes the ragdoll kinematic, moves and rotates the
 * character and starts the teleport animation, clears the pending request, disables customisation
 * and drops any speed boost. After PostTeleportDelayCooldown seconds UpdateState returns to
 * inactive, and End undoes the customisation, local-player, animation and ragdoll changes.
 * RepositionCharacter is the overridable step that moves the character.
 */
using Events;
using UnityEngine;
using FG.Common.Character.MotorSystem;

namespace FG.Common.Character;
public class MotorFunctionTeleportStateActive : MotorFunctionState
{
    /// <summary>
    /// Broadcast with IsActive true when the local player's teleport begins and false when it ends;
    /// both are shared static instances.
    /// </summary>
    public class LocalPlayerUpdatedEvent : IEvent
    {
        public bool IsActive { get; set; }
    }

    private static readonly LocalPlayerUpdatedEvent LocalPlayerUpdatedEventBegin = new LocalPlayerUpdatedEvent() { IsActive = true };
    private static readonly LocalPlayerUpdatedEvent LocalPlayerUpdatedEventEnd = new LocalPlayerUpdatedEvent() { IsActive = false };
    /// <summary>
    /// Resources this state claims while active, covering movement, grabbing, diving, tagging and
    /// the others listed, so those actions cannot run during the teleport.
    /// </summary>
    private static readonly MotorResource.ID[] StateRequiredResources =
    {
        MotorResource.ID.LowerBody,
        MotorResource.ID.UpperBody,
        MotorResource.ID.Movement,
        MotorResource.ID.Jostle,
        MotorResource.ID.BeingGrabbed,
        MotorResource.ID.Stop,
        MotorResource.ID.Tag,
        MotorResource.ID.Dive,
        MotorResource.ID.Space,
    };

    private static readonly HashedAnimatorString animState = new HashedAnimatorString("Teleport");

    private static readonly HashedAnimatorString animParam = new HashedAnimatorString("Teleport");

    /// <summary>
    /// Seconds the state stays active before UpdateState returns to inactive, and so how long
    /// customisation stays disabled and the ragdoll stays kinematic.
    /// </summary>
    public static readonly float PostTeleportDelayCooldown = 0.65f;

    public override MotorResource.ID[] RequiredResources => StateRequiredResources;

    /// <summary>
    /// Defaults to a server-only update state; the offline subclass passes false.
    /// </summary>
    public MotorFunctionTeleportStateActive(bool isServerOnlyUpdateState = true) : base(isServerOnlyUpdateState)
    {
    }

    public override void Begin(int prevState)
    {
        base.Begin(prevState);
        var motorFunctionTeleport = GetMotorFunction<MotorFunctionTeleport>();

        // Raised with the position from before the move, so the despawn effect plays where the
        // character left.
        MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxDespawnEvent(MotorAgent.Character.CachedTransform.position));
        if (MotorAgent.IsLocalPlayer)
        {
            Debug.Log($"[MotorFunctionTeleportStateActive] Teleporting local character {MotorAgent.Character.name} to {motorFunctionTeleport.TeleportPosition}.");
            // Old and new positions are both read before RepositionCharacter runs; broadcasting
            // after the move would report the target twice.
            Events.Broadcaster.Instance.Broadcast(FGEventFactory.GetRespawnPlayerEvent(MotorAgent.Character.CachedTransform.position, motorFunctionTeleport.TeleportPosition));
            MotorAgent.Character.LocalPlayerForceOutOfVactubeIfNeeded();

        }
        if (MotorAgent.IsControlledLocally || MotorAgent.IsGameServer)
        {
            if (DetailedLogs)
            {
                MIVAREX.Utility.GDbg.DebugLog("[MotorFunctionTeleportStateActive][ClearFailSafe] Calling ClearSafe via Teleport");
            }
            MotorAgent.GetMotorFunction<MotorFunctionPortal>().ClearFailSafe();
        }


        // The ragdoll is made kinematic before the move, and End resets the ragdoll controller.
        MotorAgent.RagdollController.SetKinematic(true);

        RepositionCharacter(motorFunctionTeleport.TeleportPosition, motorFunctionTeleport.TeleportRotation);

        MotorAgent.Character.SetDesiredRotation(motorFunctionTeleport.TeleportRotation);
        MotorAgent.Character.TriggerTeleport();

        MotorAgent.Animator.SetBool(animParam, true);
        if(!PlatformManager.LodCharacterAnimationUpdates())
            MotorAgent.Animator.Play(animState);

        // Clearing the request here keeps the inactive state from switching straight back to
        // active once this state ends.
        motorFunctionTeleport.ClearRequest();

        MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxTeleportEvent(motorFunctionTeleport.TeleportPosition));

        MotorAgent.Character.CustomisationHandler.SetDisable();

        // Clear boost on teleport.
        MotorAgent.SpeedBoostManager.ClearSpeedBoost();

        if (MotorAgent.IsLocalPlayer)
        {
            Events.Broadcaster.Instance.Broadcast(LocalPlayerUpdatedEventBegin);
        }
    }

    public override int UpdateState()
    {
        // TimeActiveLocal is local time spent in this state; e.g. at 0.7 s it exceeds 0.65 and the
        // state goes inactive.
        if (TimeActiveLocal > PostTeleportDelayCooldown)
        {
            return InactiveStateID();
        }

        return base.UpdateState();
    }

    public override void End(int nextState)
    {
        MotorAgent.Character.CustomisationHandler.SetEnable();

        if (MotorAgent.IsLocalPlayer)
        {
            Events.Broadcaster.Instance.Broadcast(LocalPlayerUpdatedEventEnd);
        }
        MotorAgent.Animator.SetBool(animParam, false);
        MotorAgent.RagdollController.Reset();

        base.End(nextState);
    }

    protected virtual void RepositionCharacter(Vector3 pos, Quaternion rot)
    {
        // Moves through the networked transform with zero velocity and angular velocity, so the
        // character arrives at rest.
        MotorAgent.Character.NetObject.GetNetTransform()
            .RepositionObjectImmediately(pos, rot, Vector3.zero, Vector3.zero);
    }
}
