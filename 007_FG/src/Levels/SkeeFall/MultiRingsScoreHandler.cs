/*
 * Awards the points of the best ring a player passes through, but only for a forward pass along
 * local +Z. On entry, it records the local Z of the player collider's bounds centre and the
 * highest-scoring ring collider that contains that centre. On exit, it awards that ring's points
 * and plays the matching effect and sound if the player moved forward and ended beyond local Z
 * zero. _colliders, _scoreAwarders, _vfxPlayers and _audioEvents are parallel lists indexed by
 * ring.
 */
using FG.Common;
using System.Collections.Generic;
using Levels.Obstacles;
using UnityEngine;

namespace Levels.SkeeFall
{
    public class MultiRingsScoreHandler : FGBehaviour
    {
        [SerializeField]
        private List<ScoreAwarder> _scoreAwarders;
        [SerializeField]
        private List<Collider> _colliders;
        [SerializeField]
        private VFXPlayer[] _vfxPlayers;

        [SerializeField]
        [AudioEvent]
        private string[] _audioEvents = null;

        private Dictionary<Collider, int> _colliderToHighestScoreIndexHit = new Dictionary<Collider, int>();
        private Dictionary<Collider, float> _colliderEnteredTriggerDirection = new Dictionary<Collider, float>();

        /// <summary>
        /// Each effect index is expected to have a sound at the same index.
        /// </summary>
        private void Awake()
        {
            if (_vfxPlayers != null && _audioEvents != null)
            {
                Debug.Assert(_vfxPlayers.Length == _audioEvents.Length);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player"))
            {
                return;
            }

            // Only the first entry is recorded until the matching exit clears it, so the best ring
            // is sampled once, at entry.
            if (!_colliderEnteredTriggerDirection.ContainsKey(other))
            {
                _colliderEnteredTriggerDirection.Add(other, transform.InverseTransformPoint(other.bounds.center).z);
                UpdateHighestScoreHit(other, GetCurrentHighestScoreHit(other));
            }
        }

        private ScoreAwarder GetCurrentHighestScoreHit(Collider other)
        {
            ScoreAwarder currentHighestScoreHit = null;

            if (_colliderToHighestScoreIndexHit.TryGetValue(other, out int index))
            {
                currentHighestScoreHit = _scoreAwarders[index];
            }

            return currentHighestScoreHit;
        }

        private void UpdateHighestScoreHit(Collider other, ScoreAwarder currentHighScoreHit)
        {
            for (int i = 0; i < _colliders.Count; i++)
            {
                // ClosestPoint returns the point itself when the point is inside the collider, so
                // equality means the centre lies in ring i.
                bool otherIsThisCollider = _colliders[i].ClosestPoint(other.bounds.center) == other.bounds.center;
                if (otherIsThisCollider)
                {
                    int score = _scoreAwarders[i].DefaultPointsAmount;
                    // Only a strictly higher score replaces the stored ring. If the centre is
                    // inside rings worth 10 and 50, the index of the 50 ring is kept, and a tie
                    // keeps the earlier index.
                    if (currentHighScoreHit == null || score > currentHighScoreHit.DefaultPointsAmount)
                    {
                        currentHighScoreHit = _scoreAwarders[i];
                        if (_colliderToHighestScoreIndexHit.ContainsKey(other))
                        {
                            _colliderToHighestScoreIndexHit.Remove(other);
                        }
                        _colliderToHighestScoreIndexHit.Add(other, i);
                    }
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Player"))
            {
                return;
            }

            // Ignores exits that had no recorded entry.
            if (!_colliderEnteredTriggerDirection.ContainsKey(other) )
            {
                return;
            }
            
            if (_colliderToHighestScoreIndexHit.ContainsKey(other))
            {
                if (CheckDirectionsValid(other))
                {
                    int index = _colliderToHighestScoreIndexHit[other];
                    AwardPoints(other.gameObject, index);
                    PlayVFX(index);
                }
                // The recorded entry is cleared whether or not points were awarded, so the next
                // entry starts fresh.
                _colliderToHighestScoreIndexHit.Remove(other);
            }

            _colliderEnteredTriggerDirection.Remove(other);
        }

        private bool CheckDirectionsValid(Collider other)
        {
            // Entering at local Z -1.5 and leaving at 0.8 is valid. Entering at 0.5 and leaving at
            // 0.3 is not valid.
            float triggerEnterDirection = _colliderEnteredTriggerDirection[other];
            float triggerDirection = transform.InverseTransformPoint(other.bounds.center).z;

            return triggerDirection > triggerEnterDirection && triggerDirection > 0f;
        }

        private void AwardPoints(GameObject other, int index)
        {
            ScoreAwarder scoreAwarder = _scoreAwarders[index];
            scoreAwarder.AwardPoints(other.gameObject);
        }
        
        private void PlayVFX(int index)
        {
            // Effects and sounds play only where a game client exists, and only for indices within
            // the arrays. A sound is played only if its effect was played.
            if (GameState.HasGameClient)
            {
                if (_vfxPlayers != null && _vfxPlayers.Length > index)
                {
                    _vfxPlayers[index].PlayVFX();

                    if (_audioEvents != null && _audioEvents.Length > index)
                    {
                        AudioManager.PlayOneShot(_audioEvents[index], _vfxPlayers[index].transform.position);
                    }
                }
            }
        }
    }
}
