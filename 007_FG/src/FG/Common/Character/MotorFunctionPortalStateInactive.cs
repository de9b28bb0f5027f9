using FG.Common.Character.MotorSystem;

namespace FG.Common.Character
{
    /// <summary>
    /// This state waits for a portal request from the motor task and switches to Active when the
    /// request may go ahead.
    /// </summary>
    public sealed class MotorFunctionPortalStateInactive : MotorFunctionState
    {
        /// <summary>
        /// This ID is looked up once per type and shared by all instances.
        /// </summary>
        private static readonly int _activeStateID = GetID<MotorFunctionPortalStateActive>();

        private MotorFunctionPortal _motorFunctionPortal;
        private MotorTaskPortal _motorTaskPortal;

        public MotorFunctionPortalStateInactive()
            :base(false, false, false, false, false)
        { }

        protected override void Init()
        {
            base.Init();

            _motorTaskPortal = GetTask<MotorTaskPortal>();
            _motorFunctionPortal = GetMotorFunction<MotorFunctionPortal>();
        }

        public override int UpdateState()
        {
            // The server enters Active only after it has validated the client's data. A local
            // player enters at once, as a prediction. Any other agent stays here and follows the
            // snapshots.
            if (_motorTaskPortal.isRequested)
            {
                if (MotorAgent.IsGameServer)
                {
                    //Because on the server the request is sent from the client, we need to validate the data sent and then tell the client to PortalTo.
                    if (_motorFunctionPortal.VerifyActivePortalTask_Server())
                    {
                        return _activeStateID;
                    }
                }
                // Character 
                else if (MotorAgent.IsLocalPlayer)
                {
                    return _activeStateID;
                }
            }
            return base.UpdateState();
        }
    }
}
