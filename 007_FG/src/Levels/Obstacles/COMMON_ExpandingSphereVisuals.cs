/*
 * Renders an expanding sphere whose visual scale follows a physics-driven proportion with
 * per-frame smoothing, and spawns a pooled burst effect. InitSizeMultiplier must run first,
 * because it records the starting scale and the expanded target. SetVisualScale is then fed a
 * proportion, and FixedUpdate shifts it into a two-step history. Update blends the last two
 * fixed-step values by how far render time has moved into the current fixed step. The newest raw
 * proportion also goes to the shader's _Scale property every frame.
 */
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_ExpandingSphereVisuals : FGBehaviour
    {
        [HideInNormalInspector, SerializeField]
        private Transform _visualsTransform;

        [HideInNormalInspector, SerializeField]
        private Transform _vfxTransform;

        [HideInNormalInspector, SerializeField]
        private Renderer _renderer;

        [SerializeField]
        private AnimationCurve _animCurve;

        private const float ShaderScaleFactor = 0.2f;

        private Vector3 _initialLocalScaleVisuals;

        private MaterialPropertyBlock _propBlock;

        private float _sizeMultiplier;
        private Vector3 _expandedLocalScaleVisuals;

        [SerializeField]
        private ParticleSystemPool _vfxPool;

        private ParticleSystemPool _vfxPoolInstance; 

        // Memento of fixed frame values; used for smoothing visuals as the physics expands.
        private float _lastFixedFrameScale;
        private float _penultimateFixedFrameScale;
        private float _nextFixedFrameScale;

        private void Awake()
        {
            _propBlock = new MaterialPropertyBlock();
            // The pool instance is fetched from the pool manager by passing the serialized pool,
            // and is reused by every PlayBurstVFX call.
            _vfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_vfxPool);
        }

        public void InitSizeMultiplier(float sizeMultiplier)
        {
            _sizeMultiplier = sizeMultiplier;
            _initialLocalScaleVisuals = _visualsTransform.localScale;
            // The expanded size is squashed, with x and z getting 75% and y 80% of the multiplied
            // scale; multiplier 4 on (1,1,1) gives (3, 3.2, 3).
            _expandedLocalScaleVisuals = new Vector3(_initialLocalScaleVisuals.x * _sizeMultiplier * 0.75f, _initialLocalScaleVisuals.y * _sizeMultiplier * 0.8f, _initialLocalScaleVisuals.z * _sizeMultiplier * 0.75f);
        }

        public void SetVisualScale(float proportion)
        {
            _nextFixedFrameScale = proportion;
        }
        private void Update()
        {
            // Gives the fraction of the fixed step elapsed since the last fixed update; with
            // fixedDeltaTime 0.02 and 0.005 s past fixedTime it is 0.25.
            float frameSharedTimesScale = (Time.time - Time.fixedTime) / Time.fixedDeltaTime;
            // The curve is applied to each stored proportion before blending, so the visuals trail
            // the physics by one fixed step but move smoothly between steps.
            float scale3DElement = Mathf.Lerp(_animCurve.Evaluate(_penultimateFixedFrameScale), _animCurve.Evaluate(_lastFixedFrameScale), frameSharedTimesScale);
            Vector3 scale3D = Vector3.LerpUnclamped(_initialLocalScaleVisuals, _expandedLocalScaleVisuals, scale3DElement);
            _visualsTransform.transform.localScale = scale3D;

            // Unlike the transform, the shader gets the newest proportion unsmoothed, scaled by
            // 0.2; proportion 1 sets _Scale to 0.2.
            _propBlock.SetFloat("_Scale", _nextFixedFrameScale * ShaderScaleFactor);
            _renderer.SetPropertyBlock(_propBlock);
        }

        private void FixedUpdate()
        {
            // The order matters, because penultimate must take the old last value before last is
            // overwritten.
            _penultimateFixedFrameScale = _lastFixedFrameScale;
            _lastFixedFrameScale = _nextFixedFrameScale;
        }

        public void PlayBurstVFX()
        {
            ParticleSystem vfx = _vfxPoolInstance.Get();
            // Only a pooled instance carrying the burst scaler is resized to the sphere's
            // multiplier; any other instance plays at its own scale.
            if (vfx != null && vfx.TryGetComponent<VfxSphereFrogBurstScaleDynamic>(out VfxSphereFrogBurstScaleDynamic burstVfx))
            {
                burstVfx.SetScale(_sizeMultiplier);
            }
            _vfxPoolInstance.PlayOneShotWithInstance(vfx, true, true, _vfxTransform.position, _vfxTransform.rotation, true, LodLevel.Medium, false, null);
        }
    }
}
