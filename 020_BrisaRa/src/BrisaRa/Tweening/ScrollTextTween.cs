/*
 * Scrolls a TextMeshPro label sideways when its text is wider than this RectTransform, looping
 * forever. Each loop waits, slides the text left until its end is in view, waits, fades it out,
 * jumps back to the start and fades it in again. InitSequence stops any earlier run and starts a
 * coroutine that resets position and color, waits one end of frame so the layout is current, and
 * then measures the overflow. Text that fits does not scroll, and it can be centered instead.
 */
using System.Collections;
using Rennelor.Tools.Utils;
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace BrisaRa.Tweening
{
    public class ScrollTextTween : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _text = null;
        [SerializeField] private bool _startOnEnable = false;

        [SerializeField] private bool _centerShorterText = false;

        [SerializeField] private float _scrollSpeed = 3f;
        [SerializeField] private float _scrollDelay = 2f;

        [SerializeField] private float _fadeDuration = 1f;
        [SerializeField] private float _fadeDelay = 1f;

        private RectTransform _rectTransform;
        private Vector2 _startAnchoredPos;
        private Vector2 _endAnchoredPos;
        private float _scrollDuration;
        private Color _startColor;
        private Color _endColor;
        private Sequence _currentSequence;

        private Coroutine _initSequenceCoroutine;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
            // This first centering check happens on enable, before InitSequence measures the text
            // again.
            if(_centerShorterText && _text.preferredWidth < _rectTransform.rect.width)
            {
                _text.horizontalAlignment = HorizontalAlignmentOptions.Center;
            }
            
            _text.ForceMeshUpdate();
            
            if(_startOnEnable)
            {
                InitSequence(_text.color);
            }
        }

        private void OnDisable()
        {
            StopSequence();
        }

        public void InitSequence(Color startColor)
        {
            StopSequence();
            // StartCoroutine cannot run on an inactive object, so an inactive label is only reset
            // by StopSequence.
            if(gameObject.activeInHierarchy)
            {
                _initSequenceCoroutine = StartCoroutine(InitSequenceCoroutine(startColor));
            }
        }

        private IEnumerator InitSequenceCoroutine(Color startColor)
        {
            _startAnchoredPos = new Vector2(0,0); 
            _startColor = startColor;

            ResetSequence();

            _text.ForceMeshUpdate();

            yield return CoroutineUtils.WaitForEndOfFrame;

            // For example, a preferred width of 500 in a 300-wide rect gives a displacement of
            // 200, so the text scrolls from (0, 0) to (-200, 0).
            float textDisplacement = _text.preferredWidth - _rectTransform.rect.width;
            if(textDisplacement > 0)
            {
                // Left alignment makes the text's start line up with the rect, so moving it left
                // by the overflow brings its end into view.
                _text.horizontalAlignment = HorizontalAlignmentOptions.Left;
                _endAnchoredPos = _startAnchoredPos - new Vector2(textDisplacement, 0);

                // The scroll speed is in characters per second. For example, 30 characters at a
                // speed of 3 scroll for 10 s.
                _scrollDuration = _text.textInfo.characterCount / _scrollSpeed;

                _endColor = startColor;
                // The fade-out target is the starting color with zero alpha.
                _endColor.a = 0;

                PlaySequence();
            }
            else if(_centerShorterText)
            {
                _text.horizontalAlignment = HorizontalAlignmentOptions.Center;
            }
        }

        private void ResetSequence()
        {
            _text.rectTransform.anchoredPosition = _startAnchoredPos;
            _text.color = _startColor;
        }

        private void PlaySequence()
        {
            _currentSequence = DOTween.Sequence();
            _currentSequence.AppendInterval(_scrollDelay);
            _currentSequence.Append(_text.rectTransform.DOAnchorPos(_endAnchoredPos, _scrollDuration).SetEase(Ease.Linear));
            _currentSequence.AppendInterval(_fadeDelay);
            _currentSequence.Append(_text.DOColor(_endColor, _fadeDuration));
            // The text is moved back to the start while it is fully transparent, so the jump
            // cannot be seen before it fades in again.
            _currentSequence.AppendCallback(() => _text.rectTransform.anchoredPosition = _startAnchoredPos);
            _currentSequence.Append(_text.DOColor(_startColor, _fadeDuration));
            // Restarting the sequence from its last callback makes the scroll repeat until
            // StopSequence kills it.
            _currentSequence.AppendCallback(() => _currentSequence.Restart()
            );
        }

        private void StopSequence()
        {
            if(_initSequenceCoroutine != null)
            {
                StopCoroutine(_initSequenceCoroutine);
                _initSequenceCoroutine = null;
            }

            if(_currentSequence != null)
            {
                // Passing true completes the sequence before killing it, so the text is not left
                // partway through a scroll or fade.
                _currentSequence.Kill(true);
            }
            _currentSequence = null;
        }
    }
}
