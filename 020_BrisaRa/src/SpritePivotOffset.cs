/*
 * Shifts an Image's RectTransform by the gap between the rect's centre and the sprite's pivot,
 * scaled to the rect's size. On each enable it measures from the position recorded in Awake, so
 * repeated enables do not accumulate. A missing sprite leaves the position alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpritePivotOffset : MonoBehaviour
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private RectTransform _rectTransform;
    private Vector3 _startingLocalPosition;
    private Vector3 _previousLocalPosition;

    private void Awake()
    {
        if (_image == null)
        {
            _image = GetComponent<Image>();
        }
        if (_rectTransform == null)
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        _startingLocalPosition = _rectTransform.localPosition;
        _previousLocalPosition = _startingLocalPosition;
    }

    private void OnEnable()
    {
        if (_image.sprite == null)
        {
            return;
        }

        var pivotFraction = _image.sprite.pivot / _image.sprite.rect.size;
        var rect = _rectTransform.rect;
        // A sprite pivot at a quarter of its width in a rect 200 wide gives (0.5 - 0.25) * 200 =
        // 50 units to the right.
        var xOffset = (0.5f - pivotFraction.x) * rect.width;
        var yOffset = (0.5f - pivotFraction.y) * rect.height;

        var newPosition = _startingLocalPosition;
        newPosition.x += xOffset;
        newPosition.y += yOffset;

        if (newPosition != _previousLocalPosition)
        {
            _rectTransform.localPosition = newPosition;
            _previousLocalPosition = newPosition;
        }
    }
}
