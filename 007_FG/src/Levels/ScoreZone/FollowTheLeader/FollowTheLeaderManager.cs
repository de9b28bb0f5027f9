/*
 * Manages score zones that travel between destination points. On every peer Awake seeds a random
 * source from the round seed and, for each destination, records all other destinations plus those
 * within a configured distance band; only the game server goes on to the base Awake. At game start
 * zones are sized to the player count and shown, then activated once the game is playing and a
 * start delay has passed. A debug event toggles destination visibility.
 */
using System.Collections;
using System.Collections.Generic;
using Events;
using FG.Common;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace Levels.ScoreZone.FollowTheLeader
{
    public class FollowTheLeaderManager : ScoreZoneManager
    {
        /// <summary>
        /// Carries whether destination markers should be shown.
        /// </summary>
        public class DebugFollowTheLeaderEvent : IEvent
        {
            public bool ShowDestinations { get; private set; }

            public DebugFollowTheLeaderEvent(bool showDestinations)
            {
                ShowDestinations = showDestinations;
            }
        }
        
        [SerializeField] private GameObject _destinationsHolder;
        [SerializeField] private float _startDelay = 0;
        [SerializeField] private float _nextDestinationDistanceMin = 0;
        [SerializeField] private float _nextDestinationDistanceMax = 0;
        
        /// <summary>
        /// All destinations under the holder, filled in Awake.
        /// </summary>
        MovementSequencerDestination[] _destinations;
        FGRandom _fgRandom;

        private void OnEnable()
        {
            // Paired with the deregistration in OnDisable.
            Broadcaster.Instance.Register<DebugFollowTheLeaderEvent>(HandleDestinationsDebugEvt);
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Deregister<DebugFollowTheLeaderEvent>(HandleDestinationsDebugEvt);
        }

        private void HandleDestinationsDebugEvt(DebugFollowTheLeaderEvent evt)
        {
            foreach (var d in _destinations)
            {
                d.ToggleDebugVisibility(evt.ShowDestinations);
            }
        }

        protected override void Awake()
        {
            // Seeded only from the round seed, so it does not depend on any zone's id.
            _fgRandom = FGRandom.Create((uint) GameState.RoundRandomSeed, 0);
            CalculateValidPointToPointDestinations();
            // Non-server instances stop here, after the destinations are built, because zones use
            // them in Start.
            if (!GameState.IsGameServer)
                return;
            base.Awake();
        }

        private void Start()
        {
            // The server hides the zones on every peer until the game starts.
            if (GameState.IsGameServer)
                ToggleZonesVisibility(false);
        }

        private void ToggleZonesVisibility(bool visible)
        {
            foreach (ScoreZone zone in _scoreZones)
            {
                zone.ToggleVisibility(visible);
            }
        }

        private void UpdateZoneScales()
        {
            // Each zone is cast, so every score zone here must be a FollowTheLeaderZone.
            foreach (FollowTheLeaderZone zone in _scoreZones)
            {
                zone.UpdateRadiusWithPlayerCount(NumPlayers);
            }
        }

        public override void OnPlayerProgressChanged()
        {
            UpdateZoneScales();
        }

        public override void OnGameStart()
        {
            UpdateZoneScales();
            ToggleZonesVisibility(true);
            StartCoroutine(ActivateInitialZonesAfterDelay());
        }

        private IEnumerator ActivateInitialZonesAfterDelay()
        {
            // Waits for play to begin, then for the start delay.
            yield return CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);
            yield return CoroutineUtils.WaitForSeconds.Get(_startDelay);
            ActivateInitialZones();
        }

        public MovementSequencerDestination GetRandomDestination()
        {
            // Uses the shared seeded source, so the order of calls decides which destination each
            // caller gets.
            return _destinations[_fgRandom.Range(0, _destinations.Length)];
        }

        private void CalculateValidPointToPointDestinations()
        {
            _destinations = _destinationsHolder.GetComponentsInChildren<MovementSequencerDestination>();
            float dist;
            List<MovementSequencerDestination> valids = new List<MovementSequencerDestination>();
            List<MovementSequencerDestination> allNext = new List<MovementSequencerDestination>();
            // Example with min 5 and max 15: if B is 10 from A and C is 20 from A, A gets B and C
            // as all next points and only B as valid.
            foreach (var d1 in _destinations)
            {
                foreach (var d2 in _destinations)
                {
                    if (d1 == d2)
                        continue;
                    allNext.Add(d2);

                    dist = (d1.Position - d2.Position).magnitude;
                    // Both ends of the distance band are inclusive.
                    if (dist >= _nextDestinationDistanceMin && dist <= _nextDestinationDistanceMax)
                        valids.Add(d2);
                }
                // ToArray copies the lists so they can be cleared for the next destination.
                d1.SetDestinationData(allNext.ToArray(), valids.ToArray());
                valids.Clear();
                allNext.Clear();
            }
        }
    }
}
