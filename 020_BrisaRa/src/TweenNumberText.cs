/*
 * Counts a TextMeshPro number from its last shown value to a new one, formatting each step with a
 * serialized format string. SetValue kills any running count, so a new target starts from wherever
 * the previous tween left _value.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TweenNumberText : MonoBehaviour
{
    [SerializeField]
    private string _textFormat = "{0}";
    [SerializeField]
    private float _value;

    [Header("Tweening")]
    [SerializeField]
    private bool _useIntegers = true;
    [SerializeField]
    private float _tweenDuration = 1.0f;
    [SerializeField]
    private Ease _tweenEase = Ease.Linear;

    private TextMeshProUGUI _text;
    private Tween _currentTween;

    private void Awake()
    {
        _text = GetComponent<TextMeshProUGUI>();
    }

    private void OnDestroy()
    {
        _currentTween?.Kill();
    }

    public void SetValue(int value)
    {
        SetValue((float)value);
    }

    public void SetValue(float value)
    {
        _currentTween?.Kill();
        // SetUpdate(true) runs the count on unscaled time, so it still advances while timeScale is
        // 0.
        _currentTween = DOVirtual.Float(_value, value, _tweenDuration, UpdateValueInternal)
            .SetEase(_tweenEase)
            .SetUpdate(true);
    }

    private void UpdateValueInternal(float value)
    {
        _value = value;
        UpdateText();
    }

    private void UpdateText()
    {
        // Mathf.RoundToInt rounds halves to even, so 2.5 shows as 2.
        _text.text = string.Format(_textFormat, _useIntegers ? Mathf.RoundToInt(_value) : _value);
    }
}
