/*
 * Sets team scores on the server from how far each team's qualification object has moved toward a
 * shared zone. On Start it hands each object the zone collider, the ignored axes and a callback.
 * Every 0.25 seconds of play it writes each tracked object's progress as a 0 to 100 team score.
 * When an object reaches the zone, it is removed from the list and its team is fixed at 100, so
 * polling no longer overwrites that score.
 */
using FG.Common;
using FG.Common.Character;
using System.Collections.Generic;
using UnityEngine;

namespace Levels.Progression
{
    public class TeamQualificationObjectsScoreTracker : FGBehaviour
    {
        [SerializeField] private List<COMMON_TeamQualificationObject> _teamQualificationObjects;
        [SerializeField] private bool _ignoreXProgress;
        [SerializeField] private bool _ignoreYProgress;
        [SerializeField] private bool _ignoreZProgress;
        [SerializeField] private COMMON_TeamQualificationObjectTrigger _qualificationZone;

        private const float ProgressPollingFrequency = 0.25f;
        private float _currentPollingTimer = 0f;

        /// <summary>
        /// Scale factor from the 0 to 1 progress to a score.
        /// </summary>
        private const int ProgressPercentageToScore = 100;

        private void Start()
        {
            if (!GameState.IsGameServer)
            {
                Destroy(this);
            }

            Initialise();
        }

        private void Initialise()
        {
            foreach (COMMON_TeamQualificationObject teamQualificationObject in _teamQualificationObjects)
            {
                teamQualificationObject.SetData(
                    _qualificationZone.CollisionVolume,
                    _ignoreXProgress, _ignoreYProgress, _ignoreZProgress,
                    OnTeamQualificationObjectedReachedZone
                );
            }
        }

        private void FixedUpdate()
        {
            if (!GameState.IsGamePlaying)
            {
                return;
            }

            _currentPollingTimer += Time.deltaTime;

            // Subtracting the interval, not zeroing the timer, keeps leftover time so the polling
            // rate does not drift.
            if (_currentPollingTimer >= ProgressPollingFrequency)
            {
                foreach (COMMON_TeamQualificationObject teamQualificationObject in _teamQualificationObjects)
                {
                    // The int cast truncates, so progress 0.876 gives 87.6 and a score of 87.
                    float score = ProgressPercentageToScore * teamQualificationObject.GetProgressPercentage();
                    GameStateServerActioner.SetTeamScore(teamQualificationObject.TeamId, (int) score);
                }

                _currentPollingTimer -= ProgressPollingFrequency;
            }
        }

        private void OnTeamQualificationObjectedReachedZone(COMMON_TeamQualificationObject qualificationObject)
        {
            // Controlled by GMS, so the server in theory shouldn't call this
            if (_teamQualificationObjects.Contains(qualificationObject))
            {
                _teamQualificationObjects.Remove(qualificationObject);
                GameStateServerActioner.SetTeamScore(qualificationObject.TeamId, ProgressPercentageToScore);
            }
        }
    }
}
