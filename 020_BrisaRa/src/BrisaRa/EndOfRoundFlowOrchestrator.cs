/*
 * Tracks the client's view of what follows the current round. The state moves from
 * WaitingForEndOfRound to WaitingForServerToScheduleNextRound, then to WaitingForNextRoundToBegin,
 * or jumps to EndOfEpisode. A separate flag records whether the server allows the client to ready
 * up. The read-only properties combine the state and that flag.
 */
namespace BrisaRa
{
    public class EndOfRoundFlowOrchestrator
    {
        public enum State
        {
            WaitingForEndOfRound = 0,
            WaitingForServerToScheduleNextRound,
            WaitingForNextRoundToBegin,
            EndOfEpisode
        }

        private State _state = State.WaitingForEndOfRound;
        private bool _serverAllowsClientToReadyUp = false;
        /// <summary>
        /// Stays true once SetStartedLoadingLevel sets it; neither reset method clears it.
        /// </summary>
        private bool _serverStartedLoadingLevel = false;

        internal bool ExpectsAnotherRound => _state == State.WaitingForServerToScheduleNextRound || _state == State.WaitingForNextRoundToBegin;
        
        public bool ServerHasInformedOfNextRound => _state == State.WaitingForNextRoundToBegin;
        /// <summary>
        /// Needs both a state that permits logging in and the readiness flag. For example, in
        /// WaitingForNextRoundToBegin before SetServerReadinessTime has run, this is false.
        /// </summary>
        public bool ServerReadyForLogins => (_state == State.WaitingForNextRoundToBegin || _state == State.EndOfEpisode) && _serverAllowsClientToReadyUp;
        
        public bool ServerStartedLoadingLevel => _serverStartedLoadingLevel;

        public void ResetToRoundStart()
        {
            _state = State.WaitingForEndOfRound;
            _serverAllowsClientToReadyUp = false;
        }

        public void SetWaitingForNextRoundConnectTime()
        {
            _state = State.WaitingForServerToScheduleNextRound;
            _serverAllowsClientToReadyUp = false;
        }

        public void SetServerReadinessTime()
        {
            _serverAllowsClientToReadyUp = true;
            // EndOfEpisode is kept, so a readiness message that arrives after
            // ReturnToMenuAtRoundEnd does not bring back a next round.
            if (_state != State.EndOfEpisode)
            {
                _state = State.WaitingForNextRoundToBegin;
            }
        }

        internal void ReturnToMenuAtRoundEnd()
        {
            _state = State.EndOfEpisode;
        }

        public void SetStartedLoadingLevel()
        {
            _serverStartedLoadingLevel = true;
        }
    }
}
