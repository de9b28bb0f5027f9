/*
 * Starts up to two DOTween tweens on this transform each time the component is enabled: one for
 * position and one for scale. Each runs for _moveDuration seconds. The chosen inspector ease is
 * first mapped to a DOTween Ease, which only the plain tweens use; punches ignore it. Because the
 * work is in OnEnable, disabling and re-enabling the object starts the tweens again.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class UiGenericTween : MonoBehaviour
{
    [Range(0.1f, 5f)]
    [SerializeField] private float _moveDuration = 1f;

    [Header("Tween eases from Current transform to Target once")]
    [SerializeField] private bool _tweenPos = false;
    [SerializeField] private bool _tweenScale = false;

    [Header("Punch is a bounce from the original to the target then back")]
    [SerializeField] private bool _punchPos = false;
    [SerializeField] private bool _punchScale = false;

    [Header("When tweened target is absolute, When punching scale is a local modifier")]
    [SerializeField] private Vector3 _targetPos = Vector3.zero;
    [SerializeField] private Vector3 _targetScale = Vector3.one;

    [Header("Ease type to be used for Tweening, Demos at www.Easings.net")]
    [SerializeField] private EaseTypes _easeType;
    private Ease _ease;
    enum EaseTypes
    {
        Linear,
        EaseInOutSine,
        EaseInOutQuad,
        EaseInOutCubic,
        EaseInOutCirc,
        EaseInOutBack,
        EaseOutElastic,
        EaseOutBounce
    }

    void OnEnable()
    {
        // There is a case for all eight EaseTypes values, so _ease is always assigned before use.
        switch (_easeType)
        {
            case EaseTypes.Linear:
                _ease = Ease.Linear;
                break;
            case EaseTypes.EaseInOutSine:
                _ease = Ease.InOutSine;
                break;
            case EaseTypes.EaseInOutQuad:
                _ease = Ease.InOutQuad;
                break;
            case EaseTypes.EaseInOutCubic:
                _ease = Ease.InOutCubic;
                break;
            case EaseTypes.EaseInOutCirc:
                _ease = Ease.InOutCirc;
                break;
            case EaseTypes.EaseInOutBack:
                _ease = Ease.InOutBack;
                break;
            case EaseTypes.EaseOutElastic:
                _ease = Ease.OutElastic;
                break;
            case EaseTypes.EaseOutBounce:
                _ease = Ease.OutBounce;
                break;
        }

        if (_tweenPos || _punchPos)
        {
            // If both punch and tween flags are set, the punch wins. A punch treats _targetPos as
            // an offset from the current position and returns, with vibrato 1. The tween instead
            // moves to _targetPos as an absolute local position.
            if (_punchPos)
            {
                transform.DOPunchPosition(_targetPos, _moveDuration, 1);
            }
            else
            {
                transform.DOLocalMove(_targetPos, _moveDuration).SetEase(_ease);
            }
        }

        if (_tweenScale || _punchScale)
        {
            if (_punchScale)
            {
                // As with position, punch takes priority. The punch vector is added to the current
                // scale, so the default Vector3.one bounces a unit scale toward 2 and back.
                transform.DOPunchScale(_targetScale, _moveDuration, 1);
            }
            else
            {
                transform.DOScale(_targetScale, _moveDuration).SetEase(_ease);
            }
        }
    }
}
