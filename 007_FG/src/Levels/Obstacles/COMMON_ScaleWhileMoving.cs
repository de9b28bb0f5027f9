/*
 * On the game server, grows an object from its scale at enable time toward a final scale in
 * proportion to the distance its rigidbody has travelled. Each FixedUpdate records the previous
 * and current rigidbody positions. The step between them is added to a running total either every
 * physics step or, in surface mode, once per cycle while a contact persists. Scaling waits for a
 * spawn scale-up component, when there is one, to finish, and can be held back until the first
 * collision.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Obstacles
{
    [RequireComponent(typeof(Rigidbody))]
    public class COMMON_ScaleWhileMoving : FGBehaviour
    {
        private bool ConditionsMetToStartScaling => !_startOnlyAfterCollision || _hasInitialCollisionOccurred;
        
        [SerializeField] private bool _startOnlyAfterCollision;
        [SerializeField] private bool _onlyWhileTouchingSurfaces;
        [SerializeField] private Vector3 _finalScale = Vector3.one;
        [SerializeField] private float _distanceToReachFinalScale = 100;

        private bool _finishedScaling = false;
        private bool _hasInitialCollisionOccurred = false;
        /// <summary>
        /// Cleared each FixedUpdate so that OnCollisionStay, which runs for every touching
        /// collider, scales at most once per cycle.
        /// </summary>
        private bool _hasUpdatedThisCycle;

        private Vector3 _initialScale;

        private Rigidbody _rigidbody;
        private Vector3 _lastFixedUpdatePosition;
        private Vector3 _currentFixedUpdatePosition;
        private float _totalDistanceTravelled = 0;

        private ScaleUpSpawnObject _scaleUpSpawnObject;
        
        private void Awake()
        {
            if (!GameState.IsGameServer)
            {
                Destroy(this);
            }

            _scaleUpSpawnObject = GetComponent<ScaleUpSpawnObject>();
            
            GDbg.assert(_distanceToReachFinalScale > 0, "[COMMON_ScaleWhileMoving] _distanceToReachFinalScale must be greater than 0!");
            _rigidbody = GetComponent<Rigidbody>();
        }

        private void OnEnable()
        {
            // Re-enabling restarts from the current scale with zero distance; the first-collision
            // flag is kept.
            _finishedScaling = false;
            _initialScale = transform.localScale;
            _currentFixedUpdatePosition = _rigidbody.position;
            _lastFixedUpdatePosition = _currentFixedUpdatePosition;
            _totalDistanceTravelled = 0;
        }

        private void OnCollisionEnter(Collision col)
        {
            if (!_hasInitialCollisionOccurred)
            {
                _hasInitialCollisionOccurred = true;
            }
         
        }

        private void OnCollisionStay(Collision col)
        {
            // In surface mode the collision flag is not checked; a persisting contact alone allows
            // scaling.
            if (_onlyWhileTouchingSurfaces && !_hasUpdatedThisCycle)
            {
                UpdateScaleBasedOnDistanceMoved();
                _hasUpdatedThisCycle = true;
            }
        }

        private void FixedUpdate()
        {
            _hasUpdatedThisCycle = false;
            
            _lastFixedUpdatePosition = _currentFixedUpdatePosition;
            _currentFixedUpdatePosition = _rigidbody.position;
            if (!_onlyWhileTouchingSurfaces && ConditionsMetToStartScaling) {
                UpdateScaleBasedOnDistanceMoved();
            }
        }

        private void UpdateScaleBasedOnDistanceMoved()
        {

            // Movement during the spawn scale-up is not counted, because the positions keep
            // advancing in FixedUpdate while this returns.
            if (_scaleUpSpawnObject != null && !_scaleUpSpawnObject.IsComplete)
            {
                return;
            }
            
            if (!_finishedScaling)
            {
                float distanceAdditional = (_currentFixedUpdatePosition - _lastFixedUpdatePosition).magnitude;
                _totalDistanceTravelled += distanceAdditional;
                // With _distanceToReachFinalScale 100 and 25 travelled, the scale is a quarter of
                // the way to final; Vector3.Lerp clamps, so overshoot stops at the final scale.
                float proportion = (_totalDistanceTravelled) / (_distanceToReachFinalScale);
                transform.localScale = Vector3.Lerp(_initialScale, _finalScale, proportion);
                if (proportion >= 1)
                {
                    _finishedScaling = true;
                }
            }

        }
    }
}
