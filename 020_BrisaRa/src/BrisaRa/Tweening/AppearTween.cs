/*
 * Plays an entrance animation on an object: it starts enlarged, transparent or offset and tweens
 * back to the scale, full alpha and anchored position recorded in Awake. Awake records those
 * resting values and builds DOTween tweens that are kept for reuse, then completes them so the
 * object begins at rest. Play runs a coroutine that puts the object in its start state, waits the
 * combined delay and restarts the stored tweens. Stop halts the coroutine and completes the
 * tweens, so the object jumps straight to its final look. OnDestroy kills the tweens because they
 * are never auto-killed.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine.UI;

namespace BrisaRa.Tweening
{
    //defines an animation to add self to a scene. Special use for newsfeed animation types
    public class AppearTween : MonoBehaviour
    {
        //================================ DATA ==========================
        [SerializeField] bool _playOnEnable = true;

        [SerializeField] float _tweenDuration = 0.3f;

        [Header("Delay")]
        [SerializeField] float _tweenDelay = 0f;

        [Space]
        [SerializeField] bool _useChildDelay;

        [SerializeField] float _childDelay = 0f;

        [SerializeField] Transform _targetTransform;

        [Header("Scale tween")]
        [SerializeField] bool _useScaleTween = true;

        [SerializeField] float _startScale = 1.2f;

        [SerializeField] Ease _scaleEase = Ease.OutBack;

        [Header("Fade tween")]
        [SerializeField] bool _useFadeTween = true;

        [Header("Movement tween")]
        [SerializeField] bool _useRectMovementTween;

        [SerializeField] Vector2 _movementOffset = Vector2.zero;

        [SerializeField] Ease _rectMovementEase;

        private CanvasGroup _canvasGroup = null;
        private Graphic _graphic = null;
        private RectTransform _rectTransform = null;

        private Tween _fadeTween = null, _scaleTween = null, _rectMovementTween = null;
        private bool _fadeUseGraphic = false;
        private Vector2 _startAnchorPos;
        private Vector3 _startLocalScale;
        private Coroutine _routine = null;

        /// <summary>
        /// Adds the base delay to a stagger based on the target's sibling index, ignoring values
        /// that are zero or below. For example, a delay of 0.1, a child delay of 0.05 and sibling
        /// index 3 give 0.1 + 0.15 = 0.25 s.
        /// </summary>
        private float TotalTweenDelay
        {
            get
            {
                float totalTweenDelay = 0f;

                if (_tweenDelay > 0f)
                {
                    totalTweenDelay += _tweenDelay;
                }

                if (_useChildDelay && _childDelay > 0f && _targetTransform != null)
                {
                    totalTweenDelay += _targetTransform.GetSiblingIndex() * _childDelay;
                }
                return totalTweenDelay;
            }
        }

        //================================ FUNCTIONALITY ==========================
        private void Awake()
        {
            // A CanvasGroup is preferred because it fades all children together. A single Graphic
            // is the fallback.
            if (_useFadeTween) //if fade is not used, we don't need to check
            {
                _canvasGroup = GetComponent<CanvasGroup>();
                if (_canvasGroup == null) //if no canvas group, lets try a graphic
                {
                    _graphic = GetComponent<Graphic>();
                    _fadeUseGraphic = true;
                }

            }

            if (_useRectMovementTween)
            {
                _rectTransform = GetComponent<RectTransform>();
                // The position is read once here, and every later move tweens back to this value.
                _startAnchorPos = _rectTransform.anchoredPosition;
            }

            // The scale the object has at Awake becomes the end value of the scale tween.
            _startLocalScale = transform.localScale;

            BuildTweenCache();
        }

        private void OnEnable()
        {
            if (_playOnEnable)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        private void OnDestroy()
        {
            Stop();

            _fadeTween?.Kill();
            _scaleTween?.Kill();
            _rectMovementTween?.Kill();
        }

        public void Play()
        {
            _routine = StartCoroutine(PlayTweenRoutine());
        }

        public void Stop()
        {
            if (_routine != null)
            {
                StopCoroutine(_routine);
            }

            // Completing, rather than killing, sends each tween to its end value, so a stopped
            // animation still leaves the object fully shown.
            _fadeTween?.Complete();
            _scaleTween?.Complete();
            _rectMovementTween?.Complete();
        }

        [ContextMenu("Build tween cache")]
        private void BuildTweenCache()
        {
            if (!Application.isPlaying) return;//will not build editor cache unless playmode
            if (!_useScaleTween && !_useFadeTween && !_useRectMovementTween) return;

            // The object is put in its start state before the tweens are built, so the values they
            // begin from are the enlarged scale, zero alpha and offset position.
            PrepareTween();

            _scaleTween = null;
            if (_useScaleTween)
            {
                _scaleTween = transform
                    .DOScale(_startLocalScale, _tweenDuration)
                    .SetEase(_scaleEase)
                    .SetAutoKill(false).SetRecyclable().SetUpdate(true);
            }

            _fadeTween = null;
            if (_useFadeTween)
            {
                if (_fadeUseGraphic)
                {
                    _fadeTween = _graphic.DOFade(1f, _tweenDuration)
                        .SetAutoKill(false).SetRecyclable().SetUpdate(true);
                }
                else
                {
                    _fadeTween = _canvasGroup.DOFade(1f, _tweenDuration)
                        .SetAutoKill(false).SetRecyclable().SetUpdate(true);
                }
            }

            _rectMovementTween = null;
            if (_useRectMovementTween)
            {
                _rectMovementTween = _rectTransform.DOAnchorPos(_startAnchorPos, _tweenDuration)
                    .SetEase(_rectMovementEase)
                    .SetAutoKill(false).SetRecyclable().SetUpdate(true);
            }

            // Completing the tweens right away leaves the object at its resting look until Play is
            // called.
            _scaleTween?.Complete();
            _fadeTween?.Complete();
            _rectMovementTween?.Complete();
        }

        // Will not use WaitForSecondsRealtime, this means game might be paused at game pause which is what we want
        private IEnumerator PlayTweenRoutine()
        {
            
            PrepareTween();

            if (TotalTweenDelay > 0)
            {
                // The delay uses scaled time while the tweens themselves use unscaled time, so
                // only the wait is held up by a pause.
                yield return CoroutineUtils.WaitForSeconds.Get(TotalTweenDelay);
            }

            PlayTween();
            yield return null;
        }

        /// <summary>
        /// Prepare tween to set initial state
        /// </summary>
        private void PrepareTween()
        {
            if (_useScaleTween)
            {
                // The start scale is uniform and absolute. For example, 1.2 gives (1.2, 1.2, 1.2)
                // whatever the resting scale is, and the tween then shrinks the object back to its
                // recorded scale.
                transform.localScale = _startScale * Vector3.one;
            }

            if (_useFadeTween)
            {
                if (_fadeUseGraphic)
                {
                    _graphic.SetAlpha(0f);                    
                }
                else
                {
                    _canvasGroup.alpha = 0f;
                }
            }

            if (_useRectMovementTween)
            {
                // For example, a resting position of (0, 0) and an offset of (0, -50) start the
                // object at (0, -50), and it moves up to (0, 0).
                _rectTransform.anchoredPosition = _startAnchorPos + _movementOffset;
            }
        }

        private void PlayTween()
        {
            // Restart rewinds each stored tween to its starting values and plays it again.
            _scaleTween?.Restart();
            _fadeTween?.Restart();
            _rectMovementTween?.Restart();
        }
    }
}
