/*
 * Gives a transform a short DOTween punch-scale bounce. The target is the override transform if
 * one is set, otherwise this object. Init records the resting scale once. Each Play kills any
 * running punch, snaps back to that scale and starts a new punch, optionally adding a completion
 * callback. OnDisable kills the tween and restores the resting scale.
 */
using DG.Tweening;
using UnityEngine;

namespace BrisaRa.Tweening
{
    public class PunchScaleTween : MonoBehaviour, ITweenAnimation
    {
        [Header("Tweening")]
        [SerializeField] private float _bounceTime = 0.2f;
        [SerializeField] private int _bounceNumber = 1;
        [SerializeField] private float _bouncePower = 1f;
        [SerializeField] private Vector3 _toSize = new Vector3(0.15f, 0.1f, 0);

        [SerializeField] private bool _playOnEnable = false;

        [Space] 
        [SerializeField] private Transform _transformOverride = null;

        private Transform _transform = null;
        private Tween _currentTween = null;
        private Vector3 _startLocalScale = Vector3.zero;
        private bool _initialized = false;

        private void Init()
        {
            _transform = _transformOverride != null ? _transformOverride : transform;

            _startLocalScale = _transform.localScale;
            _initialized = true;
        }

        /// <summary>
        /// Play can be called before Awake has run, so the resting scale is captured whenever it is
        /// first needed.
        /// </summary>
        private void TryInit()
        {
            if(!_initialized)
            {
                Init();
            }
        }

        private void Awake()
        {
            TryInit();
        }

        private void OnEnable()
        {
            if(_playOnEnable)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            _currentTween?.Kill();
            _transform.localScale = _startLocalScale;
        }

        public void Play()
        {
            Play(null);
        }

        public void Play(TweenCallback onComplete)
        {
            TryInit();
            Stop();

            // Resetting before every punch keeps overlapping plays from building on a scale left
            // partway through an earlier bounce.
            _transform.localScale = _startLocalScale;
            // The arguments are the punch amount added to the scale, the duration, the number of
            // vibrations and the elasticity.
            _currentTween = _transform.DOPunchScale(_toSize, _bounceTime, _bounceNumber, _bouncePower);
            if(onComplete != null)
            {
                _currentTween.onComplete += onComplete;
            }
        }

        public void Stop()
        {
            _currentTween?.Kill();
        }
    }
}
