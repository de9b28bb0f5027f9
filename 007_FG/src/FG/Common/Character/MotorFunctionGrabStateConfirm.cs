using FG.Common.Character.MotorSystem;

namespace FG.Common.Character
{
    /// <summary>
    /// Base class for states spawned in MotorFunctionMantleStateGrab and MotorFunctionWallGrabStateGrab.
    /// Both states have a similar requirement in that grab should first be confirmed by the server.
    /// This allows a state to wait for confirmation and timeout if none occurs.
    /// There is a slight pause between pressing the grab button and the server confirming it.
    /// </summary>
    public abstract class MotorFunctionGrabStateConfirm : MotorFunctionState
    {
        /// <summary>
        /// Seconds a client waits for the server to confirm before giving up on the grab.
        /// </summary>
        private const float MaxTimeForServerToConfirmGrab = 1f;
        public bool HasServerConfirmedGrab { get; set; } = false;

        protected MotorFunctionGrab MotorFunctionGrab;

        /// <summary>
        /// The final argument passes false to the base constructor for every confirming grab state.
        /// </summary>
        protected MotorFunctionGrabStateConfirm(
            bool isServerOnlyUpdateState = false,
            bool supportManagedUpdateLocal = false,
            bool supportManagedFixedUpdateLocal = false,
            bool supportManagedUpdateRemote = false)
            : base(isServerOnlyUpdateState, supportManagedUpdateLocal, supportManagedFixedUpdateLocal, supportManagedUpdateRemote, false)
        { }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);
            MotorFunctionGrab = GetMotorFunction<MotorFunctionGrab>();

            // This provides a server confirmation timeout for the local player -- not the server itself
            // Server is the one that sends this confirmation, so it should fire off immediately as to not block their own movement.
            if (MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer)
            {
                HasServerConfirmedGrab = false;
            }
        }

        /// <summary>
        /// True only for a non-server local client that has waited more than one second without
        /// confirmation, e.g. 1.02 s active and still unconfirmed.
        /// </summary>
        protected virtual bool ShouldQuitDueToUnconfirmedGrab()
        {
            return MotorAgent.IsControlledLocally && !MotorAgent.IsGameServer &&
                   !HasServerConfirmedGrab && TimeActiveLocal > MaxTimeForServerToConfirmGrab;
        }
    }
}
