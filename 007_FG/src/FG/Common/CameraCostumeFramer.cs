/*
 * Frames a customised character for a Cinemachine target group. Two generated transforms, an upper
 * and a bottom point, are the group's only targets. They sit at the top and bottom of a reference
 * box that starts as the serialized default and grows to fit the active skinned meshes.
 * UpdateMesh, called on every visuals update, recaches the renderers and restarts a short
 * countdown. LateUpdate re-measures the meshes three frames into each countdown, then repeats on a
 * 120-frame cycle, except that after an emote is measured it stops until the next UpdateMesh.
 * While enabled, the brain's default blend is a 0.1 s cut; OnDisable restores the previous blend.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

namespace FG.Common
{
    public class CameraCostumeFramer : MonoBehaviour
    {
        #region SERIALIZE FIELDS

        [SerializeField] private CinemachineBrain _cinemachineBrain;
        [SerializeField] private CinemachineTargetGroup _targetGroup;
        [SerializeField] private FallguyCustomisationHandler _fallguyCustomisationHandler;
        [SerializeField] private GameObject _geometryHolder;
        [SerializeField] private GameObject _characterHolderReference;

        /// <summary>
        /// Corners of the default framing box. Measured meshes can only enlarge it, because
        /// Encapsulate never shrinks a box.
        /// </summary>
        [SerializeField] private Vector3 _defaultMaxBound;
        [SerializeField] private Vector3 _defaultMinBound;

        [SerializeField] private Vector3 _upperPointDefaultOffset;
        private Vector3 _upperPointOriginalPosition;
        private Transform _upperPoint;

        [SerializeField] private Vector3 _bottomPointDefaultOffset;
        private Vector3 _bottomPointOriginalPosition;
        private Transform _bottomPoint;

        #endregion

        #region FIELDS

        /// <summary>
        /// Fraction by which the measured height exceeds the default height, clamped to 0..1. It
        /// widens both point offsets.
        /// </summary>
        private float _differenceMultiplier = 0;

        /// <summary>
        /// Length of the current LateUpdate countdown. UpdateMesh sets it to 4, and the periodic
        /// cycle uses 120.
        /// </summary>
        private int _waitFrameCount = 120;
        private int _currentFrameCount = 0;

        private Bounds _referenceBounds;
        private Bounds _defaultBounds;

        private CinemachineBlendDefinition _oldCinemachineDefinition;

        private List<SkinnedMeshRenderer> _meshCache = new();

        /// <summary>
        /// Set to true after measuring an emote. This freezes LateUpdate so later measurements
        /// don't reframe a moving pose.
        /// </summary>
        private ItemType _itemType;
        private bool _isEmoteUpdate = false;

        #endregion

        #region UNITY METHODS

        void Awake()
        {
            _defaultBounds.SetMinMax(_defaultMinBound, _defaultMaxBound);

            _referenceBounds = _defaultBounds;

            _upperPointOriginalPosition = new Vector3(0, _defaultBounds.max.y, 0);
            _bottomPointOriginalPosition = new Vector3(0, _defaultBounds.min.y, 0);

            // The group's targets are replaced with exactly two entries of equal weight, so the
            // framing depends only on these two points.
            _targetGroup.m_Targets = new CinemachineTargetGroup.Target[2];

            _upperPoint = new GameObject("upperPoint").transform;
            _targetGroup.m_Targets[0].target = _upperPoint;
            _targetGroup.m_Targets[0].weight = 1;

            _bottomPoint = new GameObject("bottomPoint").transform;
            _targetGroup.m_Targets[1].target = _bottomPoint;
            _targetGroup.m_Targets[1].weight = 1;

            // Here the reference box still equals the default box, so the multiplier is 0 and the
            // points start at the default top and bottom plus their offsets.
            SetDefaultBounds();

            UpdateMesh(ItemType.Costume);

            // The old blend is saved so OnDisable can restore it. The 0.1 s cut makes reframing
            // jump instead of blending slowly.
            _oldCinemachineDefinition = _cinemachineBrain.m_DefaultBlend;
            _cinemachineBrain.m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.Cut, 0.1f);

            _fallguyCustomisationHandler.onVisualsUpdated += UpdateMesh;
        }

        private void LateUpdate()
        {
            // Once an emote has been measured, this freezes all countdown work, including the
            // offscreen-update refresh, until UpdateMesh is called again.
            if (_isEmoteUpdate) return;

            // Trace after UpdateMesh: the count goes 4 → 3 → 2 → 1. At 1 (4 − 3) the bounds are
            // measured. The next frame reaches 0 and restarts at 120, and the next measurement
            // happens at 117.
            _currentFrameCount--;
            if(_currentFrameCount <= 0)
            {
                _waitFrameCount = 120;
                _currentFrameCount = _waitFrameCount;

                _fallguyCustomisationHandler.SetCostumeMeshRendererUpdateOffscreen(true);
                return;
            }

            if (_currentFrameCount == _waitFrameCount - 3)
            {
                SetBounds();

                if(_itemType == ItemType.Emote)
                {
                    _isEmoteUpdate = true;
                }
            }
        }

        void OnDisable()
        {
            _cinemachineBrain.m_DefaultBlend = _oldCinemachineDefinition;

            _fallguyCustomisationHandler.SetCostumeMeshRendererUpdateOffscreen(false);
        }

        void OnDestroy()
        {
            _fallguyCustomisationHandler.onVisualsUpdated -= UpdateMesh;

            if (_upperPoint != null && _upperPoint.gameObject != null)
            {
                Destroy(_upperPoint.gameObject);
            }
            if (_bottomPoint != null && _bottomPoint.gameObject != null)
            {
                Destroy(_bottomPoint.gameObject);
            }
        }
        #endregion

        #region PRIVATE METHODS

        private void CalculateTargetPoints()
        {
            // X and Z stay at zero. Only height comes from the reference box. Example: a default
            // height of 2 and a measured height of 3 give a multiplier of 0.5. The upper offset is
            // then scaled by 1.5, and the bottom point drops an extra 0.5 units.
            _upperPoint.position = new Vector3(_upperPointOriginalPosition.x, _referenceBounds.max.y, _upperPointOriginalPosition.z);
            _upperPoint.position += _upperPointDefaultOffset * (1 + _differenceMultiplier);

            _bottomPoint.position = new Vector3(_bottomPointOriginalPosition.x, _referenceBounds.min.y, _bottomPointOriginalPosition.z);
            _bottomPoint.position += (_bottomPointDefaultOffset - (Vector3.up * _differenceMultiplier));
        }

        private void SetDefaultBounds()
        {
            Bounds initBounds = _defaultBounds;
            _differenceMultiplier = Mathf.Clamp01((initBounds.size.y - _referenceBounds.size.y) / _referenceBounds.size.y);
            _referenceBounds = initBounds;

            CalculateTargetPoints();
        }

        private void SetBounds()
        {
            // Only the active renderers found under the geometry holder are measured.
            if (_meshCache == null)
            {
                _meshCache = new(_geometryHolder.GetComponentsInChildren<SkinnedMeshRenderer>(false));
            }

            _referenceBounds = _defaultBounds;
            Bounds initBounds = _defaultBounds;

            // With the character holder inactive, the default box is used unchanged.
            if (_characterHolderReference.activeSelf)
            {
                foreach (var mesh in _meshCache)
                {
                    if (mesh != null && mesh.gameObject.activeSelf)
                        initBounds.Encapsulate(mesh.bounds);
                }
            }

            _differenceMultiplier = Mathf.Clamp01((initBounds.size.y - _referenceBounds.size.y) / _referenceBounds.size.y);

            // The measured box replaces the default only when it reaches higher. A mesh that
            // extends only lower still changes the multiplier, but not the box.
            if (initBounds.max.y > _referenceBounds.max.y)
                _referenceBounds = initBounds;

            CalculateTargetPoints();
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Subscribed to onVisualsUpdated and also called once from Awake. It lets renderers update
        /// offscreen so their bounds stay current, and starts the short 4-frame countdown.
        /// </summary>
        public void UpdateMesh(ItemType itemType)
        {
            _itemType = itemType;
            _isEmoteUpdate = false;
            _meshCache.Clear();
            _meshCache.AddRange(_geometryHolder.GetComponentsInChildren<SkinnedMeshRenderer>(false));

            _fallguyCustomisationHandler.SetCostumeMeshRendererUpdateOffscreen(true);

            _waitFrameCount = 4;
            _currentFrameCount = 4;
        }
        #endregion

        /// <summary>
        /// Draws the reference box and both target points in the scene view, then restores the
        /// previous gizmo colour.
        /// </summary>
        private void OnDrawGizmos()
        {
            var originalColor = Gizmos.color;

            Gizmos.DrawWireCube(_referenceBounds.center, _referenceBounds.size);

            if(_bottomPoint != null)
            {
                Gizmos.color = Color.cyan;
                Gizmos.DrawSphere(_bottomPoint.position, 0.1f);
            }

            if(_upperPoint != null)
            {
                Gizmos.color = Color.cyan;
                Gizmos.DrawSphere(_upperPoint.position, 0.1f);
            }

            Gizmos.color = originalColor;
        }
    }

}
