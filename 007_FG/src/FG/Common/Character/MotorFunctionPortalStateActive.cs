/*
 * Performs the teleport as soon as the state begins, then holds for a short cooldown before going
 * back to inactive. The server leaves after 0.05 seconds and other agents after 1.05 seconds. On
 * the local player or a listen-server host, it queues clearing of the portal task and sets a flag
 * so that End calls ClearFailSafe. The server also clears PortalData whenever the state ends.
 */
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;

namespace FG.Common.Character
{
    public sealed class MotorFunctionPortalStateActive : MotorFunctionState
    {
        /// <summary>
        /// The Space motor resource is listed as required while this state runs.
        /// </summary>
        private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[]{ MotorResource.ID.Space };

        private MotorFunctionPortal _motorFunctionPortal;
        private MotorTaskPortal _motorTaskPortal;

        /// <summary>
        /// Cooldown in seconds of TimeActiveLocal, compared with a strict greater-than.
        /// </summary>
        private const float _postTeleportDelayCooldown = 1.05f;
        private const float _postTeleportDelayCooldown_Server = 0.05f;

        public override MotorResource.ID[] RequiredResources => StateRequiredResources;
        
        public MotorFunctionPortalStateActive()
            :base(false, false, false, false, false)
        { }

        protected override void Init()
        {
            base.Init();

            _motorTaskPortal = GetTask<MotorTaskPortal>();
            _motorFunctionPortal = GetMotorFunction<MotorFunctionPortal>();
        }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            InternalPortal();
        }

        private void InternalPortal()
        {
            _motorFunctionPortal.PortalTo();
            // && binds tighter than ||, so this means the local player, or a server that controls
            // the character itself.
            if (MotorAgent.IsLocalPlayer || MotorAgent.IsGameServer && MotorAgent.IsControlledLocally)
            {
                MotorAgent.QueueClearMotorTaskRequest(_motorTaskPortal);
                _refreshFailSafeIfAheadOfTime = true;
            }
        }

        public override int UpdateState()
        {
            // The server check runs first, so a server leaves after 0.05 seconds without reaching
            // the flag reset below.
            if (MotorAgent.IsGameServer && TimeActiveLocal > _postTeleportDelayCooldown_Server)
            {
                return InactiveStateID();
            }
            
            if (TimeActiveLocal > _postTeleportDelayCooldown)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog($"[MotorFunctionPortalStateActive][UpdateState] END. {_motorFunctionPortal.PortalData}");
                }

                // Clearing the flag on a normal timeout means End skips ClearFailSafe. The
                // fail-safe then only runs when the state ends by another route, such as the
                // server path.
                _refreshFailSafeIfAheadOfTime = false;
                return InactiveStateID();
            }

            return base.UpdateState();
        }

        private bool _refreshFailSafeIfAheadOfTime = false;
        public override void End(int nextState)
        {
            base.End(nextState);

            if (_refreshFailSafeIfAheadOfTime)
            {
                if (DetailedLogs)
                {
                    GDbg.DebugLog($"[MotorFunctionPortalStateActive][ClearFailSafe] Calling ClearSafe via End");
                }
                _motorFunctionPortal.ClearFailSafe();
            }
            // On the server the portal data never outlives the active state.
            if (MotorAgent.GameState.IsGameServer)
            {
                _motorFunctionPortal.PortalData.Clear();
            }
        }
    }
}
