/*
 * Plays an entrance animation each time the object is enabled: the title slides down and fades in,
 * its underline grows from zero width, and the button grid rises into place. Resting positions and
 * scale are captured once in Awake, so each play starts from and returns to the same values.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KudosStoreTween : MonoBehaviour
{
    [SerializeField]
    private float _tweenDuration = 0.25f;
    
    [SerializeField]
    private float _movementAmplitude = 100f;

    [Header("References")]
    [SerializeField]
    private TextMeshProUGUI _kudosStoreTitleText = null;
    
    [SerializeField]
    private Transform _titleLineTransform = null;

    [SerializeField]
    private RectTransform _buttonGridRect = null;

    private Vector2 _titleStartAnchorPos;
    private Vector3 _titleLineStartLocalScale;
    private Vector2 _buttonGridRectStartAnchorPos;

    private void Awake()
    {
        _titleStartAnchorPos = _kudosStoreTitleText.rectTransform.anchoredPosition;
        _titleLineStartLocalScale = _titleLineTransform.localScale;
        _buttonGridRectStartAnchorPos = _buttonGridRect.anchoredPosition;
    }

    private void OnEnable()
    {
        PlayTween();
    }
    
    private void ResetTween()
    {
        // Offsets are measured from the captured resting values; e.g. amplitude 100 starts the
        // title 100 units above and the grid 100 units below.
        _kudosStoreTitleText.rectTransform.anchoredPosition = _titleStartAnchorPos + Vector2.up * _movementAmplitude;
        _kudosStoreTitleText.alpha = 0f;

        Vector3 startScale = _titleLineStartLocalScale;
        // Only x is zeroed, so the line grows horizontally to its resting scale.
        startScale.x = 0;
        _titleLineTransform.localScale = startScale;

        _buttonGridRect.anchoredPosition = _buttonGridRectStartAnchorPos + Vector2.down * _movementAmplitude;
    }

    private void PlayTween()
    {
        ResetTween();

        _kudosStoreTitleText.rectTransform.DOAnchorPos(_titleStartAnchorPos, _tweenDuration).SetEase(Ease.OutSine);
        _kudosStoreTitleText.DOFade(1, _tweenDuration).SetEase(Ease.OutSine);
        _titleLineTransform.DOScale(_titleLineStartLocalScale, _tweenDuration).SetEase(Ease.InOutSine);

        // OutBack overshoots slightly before settling on the grid's resting position.
        _buttonGridRect.DOAnchorPos(_buttonGridRectStartAnchorPos, _tweenDuration).SetEase(Ease.OutBack);
    }
}
