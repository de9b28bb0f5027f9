using System.Collections.Generic;
using FG.Common.Network;

namespace Levels.Obstacles
{
    /// <summary>
    /// Relays each blast ball's start-sequence and respawn to every machine, keyed by the ball's id (its network id,
    /// or in the level editor a local id handed out here).
    /// </summary>
    public class BlastBallManager : RMIBehaviour
    {
        public static BlastBallManager instance;

        private int _startSequenceIndex = -1;
        private int _respawnIndex = -1;
        private int _nextFakeId = 0;

        private readonly Dictionary<int, COMMON_BlastBall> _blastBalls = new Dictionary<int, COMMON_BlastBall>();

        public BlastBallManager() : base(RMIBehaviourManager.RMISingletonID.BlastBallManagerRMI)
        {
        }

        /// <summary>
        /// The first instance wins; a duplicate destroys its own GameObject.
        /// </summary>
        protected override void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                DestroyImmediate(gameObject);
            }

            base.Awake();
        }

        protected override void RegisterRemoteMethods()
        {
            _startSequenceIndex = RegisterRemoteMethod(nameof(StartSequence), typeof(System.Action<int, float, bool>));
            _respawnIndex = RegisterRemoteMethod(nameof(Respawn), typeof(System.Action<int>));
        }

        public void RegisterBlastBall(COMMON_BlastBall blastBall)
        {
            _blastBalls[blastBall.BlastBallID] = blastBall;
        }

        /// <summary>
        /// In the level editor the balls have no network object, so each gets the next local id.
        /// </summary>
        public void FakeRegisterBlastBall(COMMON_BlastBall blastBall)
        {
            blastBall.FakeRegisterNetId(_nextFakeId++);
            RegisterBlastBall(blastBall);
        }

        public void DeRegisterBlastBall(COMMON_BlastBall blastBall)
        {
            if (_blastBalls.TryGetValue(blastBall.BlastBallID, out var registered) && registered == blastBall)
            {
                _blastBalls.Remove(blastBall.BlastBallID);
            }
        }

        public void SendStartSequenceEvent(COMMON_BlastBall blastBall, float timestamp, bool rushIntoReadyToExplode)
        {
            InvokeMethodEverywhere(_startSequenceIndex, blastBall.BlastBallID, timestamp, rushIntoReadyToExplode);
        }

        public void SendOnRespawnEvent(COMMON_BlastBall blastBall)
        {
            InvokeMethodEverywhere(_respawnIndex, blastBall.BlastBallID);
        }

        /// <summary>
        /// Ids that were never registered, or whose ball is gone, are ignored.
        /// </summary>
        private void StartSequence(int blastBallId, float timestamp, bool rushIntoReadyToExplode)
        {
            if (_blastBalls.TryGetValue(blastBallId, out var blastBall) && blastBall != null)
            {
                blastBall.StartSequenceEvent(timestamp, rushIntoReadyToExplode);
            }
        }

        private void Respawn(int blastBallId)
        {
            if (_blastBalls.TryGetValue(blastBallId, out var blastBall) && blastBall != null)
            {
                blastBall.OnRespawn();
            }
        }
    }
}
