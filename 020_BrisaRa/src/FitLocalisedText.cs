/*
 * Widens the target rect on enable by however much the text's preferred width exceeds its box; for
 * a 200 unit box and 260 unit text the target grows by 60, and it never shrinks.
 */
using TMPro;
using UnityEngine;

public class FitLocalisedText : MonoBehaviour
{
    [SerializeField] private TMP_Text _text;
    [SerializeField] private RectTransform _textRectTransform;
    [SerializeField] private RectTransform _targetRectTransform;

    private void OnEnable()
    {
        float textboxWidth = _textRectTransform.rect.width;
        float preferredTextWidth = _text.preferredWidth;

        if (preferredTextWidth > textboxWidth)
        {
            _targetRectTransform.sizeDelta = new Vector2(_targetRectTransform.sizeDelta.x + (preferredTextWidth - textboxWidth), _targetRectTransform.sizeDelta.y);
        }
    }
}
