/*
 * Keeps a target number of score zones active. Awake gives every zone under the holder the
 * OnZoneEnd callback. OnPlayersSpawned then activates the initial zones, either at once or
 * deferred to OnGameStart. It tops up the configured list with random inactive zones. When a zone
 * ends, the manager either waits the respawn time and activates a replacement, or parks the zone
 * in the inactive list. OnGameEnd disables every zone.
 */
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using SRF;
using UnityEngine;
using UnityEngine.Serialization;


namespace Levels.ScoreZone
{
    public class ScoreZoneManager : GameSystem
    {
        /// <summary>
        /// The player count is static, so every manager and zone-count config reads the same value.
        /// It must be set before the initial zones are chosen.
        /// </summary>
        public static int NumPlayers
        {
            get => _numPlayers;
            set => _numPlayers = value;
        }

        [SerializeField] private GameObject _zonesHolder;
        [SerializeField] private List<ScoreZone> _initialZones;
        [Tooltip("Disable this to activate score zones before the intro cam sequence so that they are visible during the sequence.")]
        [SerializeField][FormerlySerializedAs("_hideZonesDuringCountdown")] private bool _hideZonesDuringIntroCam = true;
        [SerializeField] private ScoreZoneManagerConfig _config;
        private WaitForSeconds _zoneRespawnWait;
        private static int _numPlayers;
        private int _currentNumActiveZones;
        /// <summary>
        /// Holds zones that are not running and can be picked as replacements. A zone waiting
        /// inside ReplaceDepletedZone is in neither this list nor the active count.
        /// </summary>
        private List<ScoreZone> _inactiveZones = new List<ScoreZone>();
        protected ScoreZone[] _scoreZones;
        private System.Action _onGameStartAction;
        private bool _gameStarted;


        protected virtual void Awake()
        {
            // The config is read in Awake, so it must be assigned before the scene starts.
            _zoneRespawnWait = CoroutineUtils.WaitForSeconds.Get(_config.ZoneRespawnTime);
            InitZones();
        }


        public void OnPlayersSpawned()
        {
            GDbg.DebugLog($"[ScoreZoneManager] OnPlayersSpawned");
            GDbg.assert(!_gameStarted, $"[ScoreZoneManager] OnPlayersSpawned Is being called after OnGameStart.");

            // While zones are hidden for the intro camera, activation waits for OnGameStart. If
            // the game has already started, zones activate now.
            if (_hideZonesDuringIntroCam && !_gameStarted)
            {
                _onGameStartAction += ActivateInitialZones;
                GDbg.DebugLog($"[ScoreZoneManager] Waiting for game start before activating zones.");
            }
            else
            {
                ActivateInitialZones();
            }
        }


        public virtual void OnPlayerProgressChanged()
        {
        }


        public virtual void OnGameStart()
        {
            GDbg.DebugLog($"[ScoreZoneManager] OnGameStart");
            _gameStarted = true;
            // The null check covers the case where OnPlayersSpawned deferred nothing.
            _onGameStartAction?.Invoke();
        }


        public void OnGameEnd()
        {
            DisableAllZones();
        }


        private void DetermineInitialZones()
        {
            // Every zone not in the inspector's initial list is treated as inactive.
            foreach (var zone in _scoreZones)
            {
                if (!_initialZones.Contains(zone))
                {
                    _inactiveZones.Add(zone);
                }
            }
            // For example, a target of 3 with 1 configured zone and 5 inactive ones adds min(2, 5)
            // = 2 random zones. If the target is not above the configured count, the result is
            // zero or negative and the loop adds nothing.
            var numZonesToAdd = Mathf.Min(_config.TargetNumActiveZones - _initialZones.Count, _inactiveZones.Count);
            while (numZonesToAdd-- > 0)
            {
                _initialZones.Add(_inactiveZones.PopRandom());
            }
        }


        protected virtual void InitZones()
        {
            // Zones are found in the holder's children, including children nested at any depth.
            _scoreZones = _zonesHolder.GetComponentsInChildren<ScoreZone>();
            foreach (var zone in _scoreZones)
            {
                zone.Init(this, OnZoneEnd);
            }
        }


        protected void ActivateInitialZones()
        {
            DetermineInitialZones();
            GDbg.DebugLog($"[{nameof(ScoreZoneManager)}] Activating {_initialZones.Count} initial zones.");

            foreach (var zone in _initialZones)
            {
                ActivateZone(zone);
            }
        }


        private void DisableAllZones()
        {
            foreach (var zone in _scoreZones)
            {
                // This only turns off each zone component. It neither calls End nor changes the
                // active count.
                zone.enabled = false;
            }
        }


        private void ActivateZone(ScoreZone zone)
        {
            GDbg.DebugLog($"[{nameof(ScoreZoneManager)}] Activating zone {zone.name}.");
            zone.Begin();
            // This count must stay paired with DeactivateZone, because OnZoneEnd compares it to
            // the target.
            ++_currentNumActiveZones;
        }


        private void DeactivateZone(ScoreZone zone)
        {
            zone.End();
            --_currentNumActiveZones;
        }


        private IEnumerator ReplaceDepletedZone(ScoreZone oldZone)
        {
            yield return _zoneRespawnWait;
            if (_inactiveZones == null || _inactiveZones.Count == 0)
            {
                // With no spare zones, the depleted zone itself comes back after the wait.
                ActivateZone(oldZone);
            }
            else
            {
                var newZone = _inactiveZones.PopRandom();
                ActivateZone(newZone);
                // The old zone is added after a new one is picked, so it is never chosen as its
                // own replacement.
                _inactiveZones.Add(oldZone);
            }
        }


        private void OnZoneEnd(ScoreZone zone)
        {
            DeactivateZone(zone);
            // The count is lowered first. For example, a target of 2 with 2 active drops to 1,
            // which is below target, so a replacement is scheduled.
            if (_config.TargetNumActiveZones > _currentNumActiveZones)
            {
                StartCoroutine(ReplaceDepletedZone(zone));
            }
            else
            {
                // This branch runs when the target has dropped, for example because the player
                // count fell. The zone then stays out until picked again.
                _inactiveZones.Add(zone);
            }
        }
    }
}
