/*
 * Event payloads for wormholes. One marks the local player entering a wormhole, with how they were
 * carrying and acting. One marks a teleport, naming the wormhole object and its current target.
 * The last marks a wormhole being blocked.
 */
using UnityEngine;
using DG.Tweening;
using Events;
using FG.Common.CMS;
using LiveOps.Challenges;

namespace Levels.Wormholes
{
    /// <summary>
    /// This event is fired when the local player entered a wormhole.
    /// </summary>
    public struct LocalPlayerEnterWormholeEvent : IEvent
    {
        /// <summary>
        /// Records the carry type and action state at the moment of entry.
        /// </summary>
        public CarryType carryType;
        public PlayerActionStateType playerActionStateType;

        public LocalPlayerEnterWormholeEvent(CarryType carryType, PlayerActionStateType playerActionStateType)
        {
            this.carryType = carryType;
            this.playerActionStateType = playerActionStateType;
        }
    }

    public struct WormholeOnTeleportEvent : IEvent
    {
        public GameObject ThisWormHole;
        public COMMON_Wormhole CurrentTarget;

        public WormholeOnTeleportEvent(GameObject thisWormHole, COMMON_Wormhole currentTarget)
        {
            ThisWormHole = thisWormHole;
            CurrentTarget = currentTarget;
        }
    }

    public struct WormholeOnBlockedEvent : IEvent
    {
        public GameObject ThisWormHole;

        public WormholeOnBlockedEvent(GameObject thisWormHole)
        {
            ThisWormHole = thisWormHole;
        }
    }
}
