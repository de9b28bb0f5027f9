/*
 * Fits a description box to the text it shows. The text is measured after a forced mesh update,
 * its height never drops below the size it started with, and the outer layout gets a fixed offset
 * added on top.
 */
using TMPro;
using UnityEngine;

public class LevelEditor_RadialButtonDescriptionSizerController : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _text;
    [SerializeField]
    private RectTransform _layout;
    private RectTransform _textTransform;
    [SerializeField]
    private Vector2 _sizeOffset;
    private Vector2 _initSize;
    
    void Awake()
    {
        if (!_textTransform)
            _textTransform = _text.GetComponent<RectTransform>();
        _initSize = _textTransform.sizeDelta;
    }

    public void DescriptionChange(string description)
    {
        // Each description is measured from the same starting box, not from the size left by the
        // previous description.
        _textTransform.sizeDelta = _initSize;

        _text.text = description;
        _text.ForceMeshUpdate(); // Needs to be updated to get the right position values
        Vector2 values = _text.GetRenderedValues(true);
        values.y = Mathf.Max(_initSize.y, values.y);
        _textTransform.sizeDelta = values;

        _layout.sizeDelta = new Vector2(values.x + _sizeOffset.x, values.y + _sizeOffset.y);
    }
}
