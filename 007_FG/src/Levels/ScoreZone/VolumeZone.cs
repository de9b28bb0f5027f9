/*
 * Awards points to each player inside a volume for as long as they stay, at a configured rate per
 * second. PlayerEnter and PlayerExit keep an occupant list with one entry per player. Update adds
 * each occupant's share for the frame to a fractional carry and awards a whole point once it
 * reaches one. Begin and end network actions show or hide the object and enable or disable the
 * component, and peers without a game client destroy the visual effects in Awake.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using UnityEngine;

namespace Levels.ScoreZone
{
    public class VolumeZone : ScoreZone
    {
        [SerializeField] protected VolumeZoneConfig _volZoneConfig;
        [SerializeField] private VolumeZoneVFX _vfx;

        public RefCountedList<FallGuysCharacterController> ZoneOccupants
        {
            get => _zoneOccupants;
        }
        RefCountedList<FallGuysCharacterController> _zoneOccupants = new RefCountedList<FallGuysCharacterController>();
        /// <summary>
        /// Carry per player, kept when a player leaves and re-enters.
        /// </summary>
        private Dictionary<FallGuysCharacterController, float> _accumulatedScoresByPlayer = new Dictionary<FallGuysCharacterController, float>();
        float _scorePerPlayerThisFrame;

        protected override void Awake()
        {
            base.Awake();
            
            if (!GameState.HasGameClient)
                _vfx.DestroyVFX();
        }

        public void ToggleOccupiedVFX(FallGuysCharacterController fgcc, bool active)
        {
            _vfx.ToggleOccupiedVFX(fgcc, active);
        }

        protected virtual float AwardPointsAndGetTotal()
        {
            // Example: at 50 frames per second with ScorePerSecond 2 each occupant gains 0.04, one
            // point every 25 frames.
            _scorePerPlayerThisFrame = Time.deltaTime * _volZoneConfig.ScorePerSecond;
            foreach (var fgcc in ZoneOccupants)
            {
                if (!_accumulatedScoresByPlayer.ContainsKey(fgcc))
                {
                    _accumulatedScoresByPlayer.Add(fgcc, 0f);
                }
                _accumulatedScoresByPlayer[fgcc] += _scorePerPlayerThisFrame;
                if (_accumulatedScoresByPlayer[fgcc] >= 1f)
                {
                    _accumulatedScoresByPlayer[fgcc]--;
                    GameStateServerActioner.AwardPoints(fgcc.NetObject, 1);
                }
            }
            // Total for all occupants this frame, used by subclasses such as the shrinking zone.
            return _scorePerPlayerThisFrame * ZoneOccupants.Count;
        }

        public void PlayerEnter(FallGuysCharacterController fgcc)
        {
            // The check keeps each player in the list at most once.
            if (_zoneOccupants.Contains(fgcc)) return;
            _zoneOccupants.Add(fgcc);
        }

        public void PlayerExit(FallGuysCharacterController fgcc)
        {
            if (!_zoneOccupants.Contains(fgcc)) return;
            _zoneOccupants.Remove(fgcc);
        }

        protected override void ZoneBeginNetworkAction()
        {
            // The object is made active before the component is enabled.
            gameObject.SetActive(true);
            enabled = true;
            base.ZoneBeginNetworkAction();
        }

        protected override void ZoneEndNetworkAction()
        {
            gameObject.SetActive(false);
            enabled = false;
            base.ZoneEndNetworkAction();
        }

        protected virtual void Update()
        {
            AwardPointsAndGetTotal();
        }
    }
}
