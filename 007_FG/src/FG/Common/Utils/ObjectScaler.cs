/*
 * Animates this object's uniform local scale along an AnimationCurve over _duration seconds,
 * scaling each curve value by _scaleMultiplier. Execute starts the coroutine at once when the
 * object is active in the hierarchy and otherwise defers it to the next OnEnable. It can also
 * switch child particle systems to Hierarchy scaling for the run, caching their modes so Reset can
 * restore them along with the scale captured in Awake. SetValues returns this so it can be chained
 * before Execute.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

namespace FG.Common.Utils
{
	public class ObjectScaler : MonoBehaviour
	{
		[SerializeField]
		private float _duration;

		[SerializeField]
		private float _scaleMultiplier = 1;

		[SerializeField]
		private AnimationCurve _scaleCurve;

		[SerializeField]
		private bool _adjustParticleSystemScaleMode;

		ParticleSystemScalingMode[] _scaleModeCache = null;
		/// <summary>
		/// Captured once in Awake; Reset restores it, while the curve itself ignores it.
		/// </summary>
		private Vector3 _initialScale;
		private Coroutine _scaleRoutine;
		ParticleSystem[] _particleSystems = null;
		/// <summary>
		/// Set when Execute is called while inactive, and cleared after OnEnable runs the deferred
		/// Execute.
		/// </summary>
		private bool _executeOnEnable;

		private void Awake()
		{
			_initialScale = transform.localScale;
		}

		private void OnEnable()
		{
			if (_executeOnEnable)
			{
				Execute();
				_executeOnEnable = false;
			}
		}

		public ObjectScaler SetValues(AnimationCurve scaleCurve, float scaleMultliplier, float duration, bool adjustParticleSystemScaleMode)
		{
			_scaleMultiplier = scaleMultliplier;
			_duration = duration;
			_scaleCurve = scaleCurve;
			_adjustParticleSystemScaleMode = adjustParticleSystemScaleMode;

			return this;
		}

		/// <summary>
		/// Execute the scaling in runtime, taking into account the Animation Curve and the optional particle fix.
		/// </summary>
		public void Execute()
		{
			if (gameObject.activeInHierarchy)
			{
				_scaleRoutine = StartCoroutine(ScaleRoutine());
			}
			else
			{
				_executeOnEnable = true;
			}
		}

		/// <summary>
		/// Stops the current scaler routine.
		/// If the particle fix was enabled, it will reset all the particle systems back to their original mode.
		/// Finally, it applies the initial scale to this object.
		/// </summary>
		public void Reset()
		{
			if (_scaleRoutine != null)
			{
				StopCoroutine(_scaleRoutine);
			}

			if (_particleSystems != null && _scaleModeCache != null)
			{
				ResetParticleSystemsScaleMode();
			}

			transform.localScale = _initialScale;
		}

		IEnumerator ScaleRoutine()
		{
			if (_adjustParticleSystemScaleMode)
			{
				SetParticleSystemsScaleModeToHierarchy();
			}

			// Time.time follows scaled game time, so pausing or slowing time stretches the
			// animation.
			float startTime = Time.time;

			var proportion = 0f;
			while (proportion < 1)
			{
				// Yields first, so the first scale write happens on the next frame.
				yield return null;
				// With _duration 2, 0.5s elapsed gives 0.25; once this reaches 1, the final curve
				// value is written and the loop ends.
				proportion = Mathf.Clamp01((Time.time - startTime) / _duration);
				// Absolute rather than relative: a curve value of 1 with multiplier 2 gives scale
				// (2, 2, 2) whatever the starting scale.
				var scale = _scaleMultiplier * _scaleCurve.Evaluate(proportion) * Vector3.one;
				transform.localScale = scale;
			}
		}

		void SetParticleSystemsScaleModeToHierarchy()
		{
			// The modes are cached in the same order as the systems so
			// ResetParticleSystemsScaleMode can pair them by index.
			_particleSystems = GetComponentsInChildren<ParticleSystem>();
			_scaleModeCache = new ParticleSystemScalingMode[_particleSystems.Length];

			for (int i = 0, length = _particleSystems.Length; i < length; i++)
			{
				_scaleModeCache[i] = _particleSystems[i].scalingMode;
				// Hierarchy mode makes particles follow this transform's changing scale.
				_particleSystems[i].scalingMode = ParticleSystemScalingMode.Hierarchy;
			}
		}

		void ResetParticleSystemsScaleMode()
		{
			UnityEngine.Debug.Assert(_particleSystems.Length == _scaleModeCache.Length);

			for (int i = 0, length = _particleSystems.Length; i < length; i++)
			{
				_particleSystems[i].scalingMode = _scaleModeCache[i];
			}
		}
	}
}
