/*
 * Server-side component that turns a GameObject into a score change. CalculatePoints starts from a
 * default amount, lets a ScoreValue on the object's parent replace it, then applies the
 * multiplier. ApplyPointsUpdate sends the result through GameStateServerActioner, by scoring type,
 * to a fixed team, to the object's network object, or to the team owning the object. Off the
 * server, the public methods do nothing.
 */
using BrisaRa;
using UnityEngine;
using UnityEngine.Serialization;

namespace FG.Common
{
    public class ScoreAwarder : FGBehaviour
    {
        public enum ScoringTypes
        {
            DefinedTeamScores,
            PlayerScores,
            TeamOwnedScores
        }

        /// <summary>
        /// Keeps values that were saved under the old field name.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("_pointsAmount")]
        private int _defaultPointsAmount;

        [SerializeField]
        private ScoringTypes _scoringType = ScoringTypes.DefinedTeamScores;

        /// <summary>
        /// Only the DefinedTeamScores type reads this.
        /// </summary>
        [SerializeField]
        private int _teamId = default;

        [SerializeField]
        private int _scoreMultiplier = 1;

        public int DefaultPointsAmount => _defaultPointsAmount;

        /// <summary>
        /// Only the direct parent is checked. With default 1, a parent ScoreValue of 5 and
        /// multiplier 2, the result is 10.
        /// </summary>
        private int CalculatePoints(GameObject go)
        {
            int pointsToAdd = _defaultPointsAmount;

            Transform parentTransform = go.transform.parent;
            if (parentTransform != null)
            {
                //! If it has ScoreValue then use its awarding point system.
                ScoreValue scoreValue = parentTransform.GetComponent<ScoreValue>();
                if (scoreValue != null)
                {
                    pointsToAdd = scoreValue.PointsAmount;
                }
            }

            return (pointsToAdd * _scoreMultiplier);
        }

        public void AwardPoints(GameObject go)
        {
            if (GameState.IsGameServer)
            {
                int pointsToAdd = CalculatePoints(go);
                ApplyPointsUpdate(pointsToAdd, go);
            }
        }

        private void ApplyPointsUpdate(int pointsAmount, GameObject go)
        {
            switch (_scoringType)
            {
                case ScoringTypes.DefinedTeamScores:
                    GameStateServerActioner.AwardTeamPoints(_teamId, pointsAmount);
                    break;
                case ScoringTypes.PlayerScores:
                    // Needs a MIVAREXNetObject on the object itself, or no points move;
                    // TeamOwnedScores likewise needs a TeamOwned component.
                    MIVAREXNetObject netObject = go.GetComponent<MIVAREXNetObject>();
                    if (netObject != null)
                    {
                        GameStateServerActioner.AwardPoints(netObject, pointsAmount);
                    }
                    break;
                case ScoringTypes.TeamOwnedScores:
                    TeamOwned teamOwned = go.GetComponent<TeamOwned>();
                    if (teamOwned != null)
                    {
                        GameStateServerActioner.AwardTeamPoints(teamOwned.TeamID, pointsAmount);
                    }
                    break;
            }
        }

        public void RemovePoints(GameObject go)
        {
            if (GameState.IsGameServer)
            {
                int pointsToRemove = CalculatePoints(go);
                // The negated amount goes through the same routing, so a removal is an award of a
                // negative amount.
                ApplyPointsUpdate(-pointsToRemove, go);
            }
        }

        public void RemoveAllPoints()
        {
            if (GameState.IsGameServer)
            {
                // Only the fixed-team type can be reset; the other types are left unchanged.
                if (_scoringType == ScoringTypes.DefinedTeamScores)
                {
                   GameStateServerActioner.SetTeamScore(_teamId, 0);
                }
            }
        }

        public int TeamID => _teamId;
    }
}
