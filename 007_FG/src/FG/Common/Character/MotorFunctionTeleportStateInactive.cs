/*
 * Idle teleport state that switches to the active state as soon as the owning teleport function
 * has a pending request, and otherwise defers to the base update.
 */
using FG.Common.Character.MotorSystem;

namespace FG.Common.Character;
public class MotorFunctionTeleportStateInactive : MotorFunctionState
{
    /// <summary>
    /// Resolved once per type, so each update compares against a cached ID.
    /// </summary>
    private static readonly int activeStateID = GetID<MotorFunctionTeleportStateActive>();
    private MotorFunctionTeleport _motorFunctionTeleport;

    public MotorFunctionTeleportStateInactive(bool isServerOnlyUpdateState = true) : base(isServerOnlyUpdateState)
    {
    }

    protected override void Init()
    {
        base.Init();
        _motorFunctionTeleport = GetMotorFunction<MotorFunctionTeleport>();
    }

    public override int UpdateState()
    {
        if (_motorFunctionTeleport.TeleportRequested)
        {
            return activeStateID;
        }
        return base.UpdateState();
    }
}
