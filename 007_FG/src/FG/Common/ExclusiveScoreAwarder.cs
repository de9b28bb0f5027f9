/*
 * On the server, tracks which teams have objects inside a zone, using EnteredZone and ExitedZone
 * calls with GameObjects that carry TeamOwned. Only one team holds the zone at a time. A team
 * becomes the holder by entering when no other team is present, or by being first in arrival order
 * when the holder fully leaves. Taking the zone awards _pointsAmount to that team, and losing it
 * removes the same amount. Each change of holder is sent to every peer, and clients then play that
 * team's VFX and recolour the renderer.
 */
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;
using FG.Common.LODs;
using FG.Common.Network;

namespace FG.Common
{
    public class ExclusiveScoreAwarder : RMIBehaviour
    {
        [SerializeField] ParticleSystemPool[] _teamVFXPools;
        [SerializeField] Transform _vfxParent;
        [SerializeField] Material[] _teamMaterials;
        [SerializeField] MeshRenderer _teamColourRenderer;

        /// <summary>
        /// Teams with at least one object inside, in arrival order; index 0 takes over when the
        /// holder leaves.
        /// </summary>
        List<int> _currentTeamZones = new List<int>(4);
        /// <summary>
        /// Number of objects from each team currently inside.
        /// </summary>
        Dictionary<int, int> _teamPresenceCounts = new Dictionary<int, int>(4);
        /// <summary>
        /// -1 means no team holds the zone.
        /// </summary>
        int _currentTeam = -1;
        /// <summary>
        /// Read from ScoreValue only on the server; it stays 0 elsewhere.
        /// </summary>
        int _pointsAmount = 0;

        /// <summary>
        /// Index returned by RegisterRemoteMethod and passed to InvokeMethodEverywhere.
        /// </summary>
        int _playTeamScoredVisualsActionIdx;

        void Start()
        {
            if (GameState.IsGameServer)
            {
                // awards points when player is inside - cache on server
                _pointsAmount = GetComponent<ScoreValue>().PointsAmount;
            }
        }

        protected override void RegisterRemoteMethods()
        {
            _playTeamScoredVisualsActionIdx = RegisterRemoteMethod(nameof(PlayTeamScoredVisualsNetworkAction), typeof(System.Action<int>));
        }

        /// <summary>
        /// Runs on every peer but returns early where there is no game client. teamId indexes both
        /// _teamVFXPools and _teamMaterials.
        /// </summary>
        void PlayTeamScoredVisualsNetworkAction(int teamId)
        {
            if (!GameState.HasGameClient)
                return;

            if (_teamVFXPools.Length <= teamId)
            {
                GDbg.assert(false, $"_teamVFXPools.Length={_teamVFXPools.Length} is not larger than teamId={teamId}");
                return;
            }

            if (_vfxParent != null)
            {
                ObjectPoolManager.Instance.PlayOneShotAndReturn(_teamVFXPools[teamId], Vector3.zero, Quaternion.identity, _vfxParent, true, true, LodLevel.Off);
            }

            if (_teamColourRenderer != null)
            {
                _teamColourRenderer.material = _teamMaterials[teamId];
            }
        }

        public void EnteredZone(GameObject go)
        {
            if (!GameState.IsGameServer)
                return;

            TeamOwned teamZone = go.GetComponent<TeamOwned>();
            if (teamZone == null)
            {
                GDbg.assert(false, "[ExclusiveScoreAwarder] " + go.name + " does not have a TeamZone component");
                return;
            }

            int teamZoneId = teamZone.TeamID;
            // TryGetValue leaves presentCount at 0 when the team is missing, so the first object
            // stores 1.
            _teamPresenceCounts.TryGetValue(teamZoneId, out int presentCount);
            _teamPresenceCounts[teamZoneId] = presentCount + 1;
            if (!_currentTeamZones.Contains(teamZoneId))
            {
                _currentTeamZones.Add(teamZoneId);
            }

            // Example: team 2 enters an empty zone, so the list is [2] and the holder becomes 2
            // and scores. Team 0 then enters, the list is [2, 0], and nothing changes.
            if (_currentTeamZones.Count == 1 && teamZoneId != _currentTeam)
            {
                _currentTeam = _currentTeamZones[0];
                AwardPoints(_currentTeam);
                InvokeMethodEverywhere(_playTeamScoredVisualsActionIdx, _currentTeam);
            }
        }

        public void ExitedZone(GameObject go)
        {
            if (!GameState.IsGameServer)
                return;

            TeamOwned teamZone = go.GetComponent<TeamOwned>();
            if (teamZone == null)
            {
                GDbg.assert(false, "[ExclusiveScoreAwarder] " + go.name + " does not have a TeamZone component");
                return;
            }

            int teamZoneId = teamZone.TeamID;
            // Example: two team-2 objects inside and one leaves, so the count drops to 1 and the
            // team stays present.
            if (_teamPresenceCounts.TryGetValue(teamZoneId, out int presentCount) && presentCount > 1)
            {
                _teamPresenceCounts[teamZoneId] = presentCount - 1;
                return;
            }
            _teamPresenceCounts.Remove(teamZoneId);
            if (_currentTeamZones.Contains(teamZoneId))
            {
                _currentTeamZones.Remove(teamZoneId);
            }

            // Continuing the example: when team 2 fully leaves, its points are removed and team 0,
            // now first in the list, takes over and scores.
            if (teamZoneId == _currentTeam)
            {
                RemovePoints(_currentTeam);

                if (_currentTeamZones.Count > 0)
                {
                    _currentTeam = _currentTeamZones[0];
                    AwardPoints(_currentTeam);
                    InvokeMethodEverywhere(_playTeamScoredVisualsActionIdx, _currentTeam);
                }
                else
                {
                    _currentTeam = -1;
                }
            }
        }

        public void AwardPoints(int team)
        {
            if (GameState.IsGameServer)
            {
                GameStateServerActioner.AwardTeamPoints(team, _pointsAmount);
            }
        }

        /// <summary>
        /// Reverses an award by passing the negated amount to the same server call.
        /// </summary>
        public void RemovePoints(int team)
        {
            if (GameState.IsGameServer)
            {
                GameStateServerActioner.AwardTeamPoints(team, -_pointsAmount);
            }
        }
    }
}
