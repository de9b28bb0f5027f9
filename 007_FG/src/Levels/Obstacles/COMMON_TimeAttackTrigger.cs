/*
 * Declares the time-attack event payloads and a trigger that, on the server, broadcasts a lap
 * start or a lap complete event with the entering player's network ID, depending on whether the
 * trigger is marked as an end zone.
 */
using FG.Common;
using Events;

namespace Levels.Obstacles
{
    public struct TimeAttackLapStart : IEvent
    {
        public MIVAREXNetID NetObject { get; set; }
    }

    public struct TimeAttackCheckpointReached : IEvent
    {
        public MIVAREXNetID NetObject { get; set; }
    }

    public struct TimeAttackLapComplete : IEvent
    {
        public MIVAREXNetID NetObject { get; set; }
    }

    public struct TimeAttackResetPlayer : IEvent
    {
        public MIVAREXNetObject PlayerObj { get; set; }
    }

    public class COMMON_TimeAttackTrigger : FGBehaviour
    {
        public bool IsEndZone => _isEndZone;
        [UnityEngine.SerializeField] private bool _isEndZone = false;

        /// <summary>
        /// Clients and non-player colliders return early, so only the server broadcasts these
        /// events.
        /// </summary>
        void OnTriggerEnter(UnityEngine.Collider other)
        {
            if (!GameState.IsGameServer)
            {
                return;
            }

            if (!GameState.IsPlayerCollider(other, out FallGuysCharacterController player))
            {
                return;
            }

            if (!_isEndZone)
            {
                Broadcaster.Instance.Broadcast(new TimeAttackLapStart() { NetObject = player.NetObject.NetID });
            }
            else
            {
                Broadcaster.Instance.Broadcast(new TimeAttackLapComplete() { NetObject = player.NetObject.NetID });
            }
        }
    }
}
