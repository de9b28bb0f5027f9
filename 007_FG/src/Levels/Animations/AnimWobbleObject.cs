/*
 * Swings the object's local rotation back and forth on one axis between two angles while the game
 * is playing. StartWobble sets the first pair of end rotations. Update then blends between them
 * with Quaternion.Lerp. When a swing's time runs out, FlipWobbleDirection picks a new target.
 * StopWobble returns the rotation captured in Awake.
 */
using MIVAREX.Utility;
using FG.Common;
using UnityEngine;


namespace Levels.Animations
{
	/// <summary>
	/// This class smoothly wobbles the transform back and forth around one axis
	/// </summary>
	public class AnimWobbleObject : FGBehaviour
	{
        private enum Axis { X=0, Y=1, Z=2 }

        [SerializeField] private Axis _wobbleAxis;
        [SerializeField] private float _wobbleFrequency = 0.25f;
        [SerializeField] private float _upperLimit;
        [SerializeField] private float _lowerLimit;


        private bool _shouldWobble;
        private Quaternion _fromRotation;
        private Quaternion _targetRotation;
        private float _wobbleDuration;
        private float _currentWobbleTime;
        private bool _isForwardWobble;
        private Quaternion _cachedLocalRot;


        private void Awake()
        {
            // One swing takes half a period. At the default 0.25 Hz a swing lasts 0.5 / 0.25 = 2
            // s.
            _wobbleDuration = 0.5f / _wobbleFrequency;
            _cachedLocalRot = CachedTransform.localRotation;
        }


        public void StartWobble()
        {
            _shouldWobble = true;
            // Starting at half the swing time makes the first frame's t equal 0.5, which is midway
            // between the two end rotations.
            _currentWobbleTime = _wobbleDuration / 2;
            // The second call moves this lower-limit target into _fromRotation, so the first swing
            // runs from the lower limit to the upper limit.
            SetTargetRotation(_lowerLimit);
            SetTargetRotation(_upperLimit);
        }


        public void StopWobble()
        {
            _shouldWobble = false;
            CachedTransform.localRotation = _cachedLocalRot;
        }


        private void Update()
        {
            if (!GameState.IsGamePlaying || !_shouldWobble) return;

            _currentWobbleTime += Time.deltaTime;

            if (_currentWobbleTime > _wobbleDuration)
            {
                FlipWobbleDirection();
            }
            
            var t = _currentWobbleTime / _wobbleDuration;
            // Quaternion.Lerp clamps t to 0..1. A frame longer than a whole swing therefore holds
            // at the target and does not overshoot.
            CachedTransform.localRotation = Quaternion.Lerp(_fromRotation, _targetRotation, t);
        }


        private void FlipWobbleDirection()
        {
            SetTargetRotation(_isForwardWobble ? _lowerLimit : _upperLimit);
            _isForwardWobble = !_isForwardWobble;
            // Subtracting rather than zeroing keeps the overflow time. For example, 2.1 s into a 2
            // s swing leaves 0.1 s, or t = 0.05, in the next swing.
            _currentWobbleTime -= _wobbleDuration;
        }


        /// <summary>
        /// The old target becomes the new start. The two axes not being wobbled keep the Euler
        /// angles of the rotation cached in Awake.
        /// </summary>
        private void SetTargetRotation(float axisValue)
        {
            _fromRotation = _targetRotation;
            _targetRotation = Quaternion.Euler(
                _wobbleAxis == Axis.X ? axisValue : _cachedLocalRot.eulerAngles.x,
                _wobbleAxis == Axis.Y ? axisValue : _cachedLocalRot.eulerAngles.y,
                _wobbleAxis == Axis.Z ? axisValue : _cachedLocalRot.eulerAngles.z);
        }
	}
}
