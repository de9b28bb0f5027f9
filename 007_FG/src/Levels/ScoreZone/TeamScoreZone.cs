/*
 * Awards team points while a volume zone is held by the team with the most occupants. Each frame
 * Update recounts occupants per team before the base update awards points. When the owner changes,
 * a network call recolours the zone on every peer with the team's material, or with the original
 * one on a tie or an empty zone. Scoring accrues fractions per team and pays at most one point per
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Levels.ScoreZone
{
    public class TeamScoreZone : VolumeZone
    {
        [SerializeField] private Material[] _teamMaterials;
        [SerializeField] protected Material _originalMaterial;
        [SerializeField] private Renderer _renderer;
        /// <summary>
        /// Four slots indexed by TeamID, so team ids must be 0 to 3.
        /// </summary>
        private int[] _numOccupiersByTeamIdx = new int[4];
        /// <summary>
        /// Fractional carry per team, kept across ownership changes.
        /// </summary>
        private Dictionary<int, float> _accumulatedScoresByTeamIdx = new Dictionary<int, float>();
        /// <summary>
        /// -1 means no team owns the zone.
        /// </summary>
        private int _ownerTeamIdx = -1;
        private int _greatestOccupancy = 0;
        private int _originalOwner = 0;
        private bool _currentlyTied = false;
        private float _scoreAccumulatedThisFrame = 0;

        private int _zoneOwnerChangedNetworkActionMethodIdx;

        protected override void RegisterRemoteMethods()
        {
            base.RegisterRemoteMethods();
            _zoneOwnerChangedNetworkActionMethodIdx = RegisterRemoteMethod("RaiseZoneOwnerChangedNetworkAction", typeof(Action<int, bool>));
        }

        protected override float AwardPointsAndGetTotal()
        {
            if (_ownerTeamIdx != -1)
            {
                 // Example: at 60 frames per second with ScorePerSecond 3 this adds 0.05, so the
                 // owner earns a point every 20 frames.
                 _scoreAccumulatedThisFrame = Time.deltaTime * _volZoneConfig.ScorePerSecond;
                if (!_accumulatedScoresByTeamIdx.ContainsKey(_ownerTeamIdx))
                {
                    _accumulatedScoresByTeamIdx.Add(_ownerTeamIdx, 0f);
                }
                _accumulatedScoresByTeamIdx[_ownerTeamIdx] += _scoreAccumulatedThisFrame;
                if (_accumulatedScoresByTeamIdx[_ownerTeamIdx] >= 1f)
                {
                    // Subtracting one keeps the fractional remainder for later frames.
                    _accumulatedScoresByTeamIdx[_ownerTeamIdx]--;
                    GameStateServerActioner.AwardTeamPoints(_ownerTeamIdx, 1);
                }
                // The amount is for the owning team as a whole, not per occupant.
                return _scoreAccumulatedThisFrame;
            }

            return 0;
        }
        private void UpdateZoneOwnership()
        {
            Array.Clear(_numOccupiersByTeamIdx, 0, _numOccupiersByTeamIdx.Length);
            _greatestOccupancy = 0;
            _originalOwner = _ownerTeamIdx;
            _ownerTeamIdx = -1;
            // Starts tied with no owner, so an empty zone reports owner -1 and tied.
            _currentlyTied = true;
            foreach (var character in ZoneOccupants)
            {
                // Example: occupants red, blue, blue: red reaches 1 and owns; blue reaches 1, a
                // tie, owner -1; blue reaches 2 and owns. A team must pass the leader's count, not
                // just match it.
                if (++_numOccupiersByTeamIdx[character.TeamID] > _greatestOccupancy) {
                    _greatestOccupancy = _numOccupiersByTeamIdx[character.TeamID];
                    _ownerTeamIdx = character.TeamID;
                    _currentlyTied = false;
                } else if (_numOccupiersByTeamIdx[character.TeamID] == _greatestOccupancy) {
                    _currentlyTied = true;  
                    _ownerTeamIdx = -1;
                }
            }

            // Broadcast only when the owner changes.
            if (_ownerTeamIdx != _originalOwner)
            {
                InvokeMethodEverywhere(_zoneOwnerChangedNetworkActionMethodIdx, _ownerTeamIdx, _currentlyTied);
            }
        }

        private void RaiseZoneOwnerChangedNetworkAction(int teamIdx, bool currentlyTied)
        {
            UpdateVisuals(teamIdx, currentlyTied);
        }

        public void UpdateVisuals(int teamIdx, bool currentlyTied)
        {
            if (_renderer != null)
            {
                if (!currentlyTied)
                {
                    // Untied always comes with a real owner, whose index selects the material.
                    _renderer.material = _teamMaterials[teamIdx];
                } else
                {
                    _renderer.material = _originalMaterial;
                }
            }
        }

        protected override void Update()
        {
            UpdateZoneOwnership();
            base.Update();
        }
    }
}
