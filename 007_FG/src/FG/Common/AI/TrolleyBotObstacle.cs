/*
 * Keeps obstacle transforms moving with a trolley bot's rigidbody without parenting them to it.
 * Awake detaches each obstacle and records its world offset from the rigidbody, then each
 * LateUpdate reapplies that offset while the game is playing. When GameState.IsGameServer is true,
 * setup is skipped, so the data array stays null and nothing moves.
 */
using UnityEngine;

namespace FG.Common.AI
{
    public class TrolleyBotObstacle : FGBehaviour
    {
        public float Radius => _radius;

        [SerializeField] private Rigidbody _trolleyBotRB;
        [SerializeField] private Transform[] _independentObstacleTransforms;
        [SerializeField] private float _radius = 0f;

        private ObstaclePositioningData[] _obstaclePositionData;

        private void Awake()
        {
            if (GameState.IsGameServer)
            {
                return;
            }
            SetupIndependentTransforms();
        }

        public void SetupIndependentTransforms()
        {
            // With no obstacles assigned, the data array stays null, which
            // MoveIndependentObstacles treats as nothing to move.
            if (_independentObstacleTransforms.Length == 0)
            {
                return;
            }

            _obstaclePositionData = new ObstaclePositioningData[_independentObstacleTransforms.Length];
            for (int obstacle = 0; obstacle < _independentObstacleTransforms.Length; obstacle++)
            {
                if (_independentObstacleTransforms[obstacle] != null)
                {
                    // Passing true keeps each obstacle at its current world position, so the
                    // offset measured next matches where it sits now.
                    _independentObstacleTransforms[obstacle].SetParent(null, true);
                    _obstaclePositionData[obstacle] = new ObstaclePositioningData(_independentObstacleTransforms[obstacle], _trolleyBotRB);
                }
                else
                {
                    // A null slot keeps a default struct with a null transform, which
                    // PositionObstacleTransform skips.
                    MIVAREX.Utility.GDbg.DebugLogError("Trolley Bot missing reference to obstacle! Obstacle won't be synced up to Trolley bot.", this);
                }
            }

        }

        private void LateUpdate()
        {
            MoveIndependentObstacles();
        }

        private void MoveIndependentObstacles()
        {
            if(!GameState.IsGamePlaying || _obstaclePositionData == null)
            {
                return;
            }
            foreach (ObstaclePositioningData data in _obstaclePositionData)
            {
                data.PositionObstacleTransform();
            }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.black;
            Gizmos.DrawWireSphere(transform.position, _radius);
        }

        private struct ObstaclePositioningData
        {
            private Transform _obstacleTransform;
            private Rigidbody _trolleyBotRB;
            private Vector3 _obstaclePositionOffset;

            public ObstaclePositioningData(Transform obstacleTransform, Rigidbody trolleyBotRB)
            {
                _obstacleTransform = obstacleTransform;
                _trolleyBotRB = trolleyBotRB;
                // The offset is fixed in world space, so only the bot's translation carries over.
                // For example, an obstacle at (3,0,0) and a rigidbody at (1,0,0) give an offset of
                // (2,0,0), and a rigidbody later at (5,0,1) places the obstacle at (7,0,1).
                _obstaclePositionOffset = obstacleTransform.position - trolleyBotRB.position;
            }

            public void PositionObstacleTransform()
            {
                if (_obstacleTransform == null)
                {
                    return;
                }
                _obstacleTransform.position = _trolleyBotRB.position + _obstaclePositionOffset;
            }
        }
    }
}
