/*
 * On the game server, grows an object in equal steps toward a target scale as callers report
 * iterations, and can request a network destroy once the count is reached. The step size is
 * recomputed from the current scale and the remaining iterations whenever the required count
 * changes.
 */
using FG.Common;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_Scaleable : FGBehaviour
    {
        public Vector3 TargetScale;
        [SerializeField] private int _iterationsToTargetScale;
        [SerializeField] private bool _destroyOnTargetScale;
        
        private Vector3 _scalePerIteration;
        private int _iterationsRecorded = 0;

        private bool IsAtMaximumScale => _iterationsRecorded >= _iterationsToTargetScale;
        
        private void Start()
        {
            if (!GameState.IsGameServer)
            {
                Destroy(this);
            }

            CalculateScalePerIteration();
        }

        public void SetIterationsToTargetScale(int num)
        {
            if (!GameState.IsGameServer)
            {
                return;
            }
            
            _iterationsToTargetScale = num;
            CalculateScalePerIteration();
        }

        private void CalculateScalePerIteration()
        {
            // With scale 1, target 3, 4 iterations and none recorded, each iteration adds 0.5.
            _scalePerIteration = (TargetScale - CachedTransform.localScale) / (_iterationsToTargetScale - _iterationsRecorded);
        }

        public void TryScaling(int numIterationsToAdd)
        {
            // The maximum is checked before adding, so one call may push the recorded count past
            // the limit; Vector3.Min still caps each axis at the target.
            if (!GameState.IsGamePlaying || !GameState.IsGameServer || IsAtMaximumScale)
            {
                return;
            }
            
            _iterationsRecorded += numIterationsToAdd;
            
            Vector3 scale = CachedTransform.localScale + _scalePerIteration * numIterationsToAdd;
            CachedTransform.localScale = Vector3.Min(scale, TargetScale);

            if (_destroyOnTargetScale && IsAtMaximumScale)
            {
                GameStateServerActioner.RequestDestroy(GetComponent<MIVAREXNetObject>());
            }
        }
    }
}
