/*
 * Shrinks and slides a volume zone as its score capacity is used up. On begin it resets the
 * remaining score and picks a random end offset inside an ellipse derived from the starting
 * footprint. Each frame it subtracts the points awarded and maps the spent fraction through a
 * curve to a scale and a position. Init must run first so the original transform and the ellipse
 * are captured.
 */
using System;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.ScoreZone
{
    public class EllipticalShrinkingZone : VolumeZone
    {
        [SerializeField] private float _zoneEndPointExclusionRadius;
        [SerializeField] private EllipticalShrinkingZoneConfig _shrinkingZoneConfig;

        private float _remainingScore;
        private Vector3 _originalScale;
        private Vector3 _originalPosition;
        private Vector3 _targetOffset;
        private float _targetScaleOffset;

        /// <summary>
        /// Footprint scaled by fullToTargetRatio; end offsets are picked inside it.
        /// </summary>
        private MathUtils.Elipse _originBoundingElipse;

        public override void Init(ScoreZoneManager manager, Action<ScoreZone> onZoneEnd)
        {
            base.Init(manager, onZoneEnd);
            InitShrinkingZoneValues();
        }

        public void SetTargetOffset(float x, float z)
        {
            _targetOffset = new Vector3(x, 0, z);
        }

        private void UpdateScaleAndPosition()
        {
            // Example: capacity 100 with 25 left feeds 0.75 to the curve; a linear curve gives
            // progress 0.75, and with _targetScaleOffset 0.8 the scale becomes 1 - 0.6 = 0.4 of
            // the original.
            var progress = _shrinkingZoneConfig.ScaleCurve.Evaluate(1 - _remainingScore / _shrinkingZoneConfig.ScoreCapacity);
            var scaleOffset = 1.0f - (progress * _targetScaleOffset);
            transform.localScale = _originalScale * scaleOffset;
            // The offset is reached fully when progress is 1.
            transform.position = _originalPosition + progress * _targetOffset;
        }

        /// <summary>
        /// Example: a 10-wide zone with MinWidth 2 gives targetRadius 1 and _targetScaleOffset 0.8,
        /// so it ends at scale 0.2.
        /// </summary>
        private void InitShrinkingZoneValues()
        {
            _originalScale = transform.localScale;
            _originalPosition = transform.position;
            Vector2 originalSize = new Vector2(_originalScale.x, _originalScale.z);
            float minDiameter = Mathf.Min(originalSize.x, originalSize.y);
            float targetRadius = _shrinkingZoneConfig.MinWidth / 2f;
            
            _targetScaleOffset = 1f - (targetRadius * 2f / minDiameter);
            // Example: a 10-by-10 zone with MinWidth 2 gives (10 - 1) / 10 = 0.9, so the ellipse
            // is 9 by 9.
            float fullToTargetRatio = (minDiameter - targetRadius) / minDiameter;

            originalSize = originalSize * fullToTargetRatio;
            _originBoundingElipse = new MathUtils.Elipse(originalSize);
        }

        private void RandomiseTargetOffset()
        {
            // random ending offset pointA with distance r from a central origin
            var targetOffsetPoint = _originBoundingElipse.GetRandomPointWithin(_zoneEndPointExclusionRadius);
            // The ellipse point is 2D; its y becomes the world z offset.
            SetTargetOffset(targetOffsetPoint.x, targetOffsetPoint.y);
        }

        protected override void ZoneBeginNetworkAction()
        {
            // A full remaining score makes the curve input 0 at the start.
            _remainingScore = _shrinkingZoneConfig.ScoreCapacity;
            RandomiseTargetOffset();
            base.ZoneBeginNetworkAction();
        }
        
        protected override void Update()
        {
            // Points awarded this frame reduce the remaining score, which drives the shrink and
            // slide.
            _remainingScore -= AwardPointsAndGetTotal();
            UpdateScaleAndPosition();
        }
    }
}
