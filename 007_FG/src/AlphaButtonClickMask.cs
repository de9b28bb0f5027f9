/*
 * Limits clicks on a UI Image to pixels whose alpha is above 0.1 by acting as a canvas raycast
 * filter. Start only logs an error when the sprite texture is missing or unreadable.
 * IsRaycastLocationValid depends on that texture being readable.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{
    protected Image _image;

    public void Start()
    {
        _image = GetComponent<Image>();
        Texture2D tex = _image.sprite.texture;
        bool errorFlag = false;
        if (tex != null)
        {
            try
            {
                // The pixel data is thrown away. The call only tests readability, because it
                // throws a UnityException when the texture is not readable.
                tex.GetPixels32();
            }
            catch (UnityException err)
            {
                Debug.LogError(err.Message);
                errorFlag = true;
            }
        }
        else
            errorFlag = true;
        if (errorFlag)
            Debug.LogError("This script need an Image with a readbale Texture2D to work.");
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.rectTransform, sp, eventCamera, out local);

        Vector2 pivotCorrection = _image.rectTransform.pivot;

        // Local coordinates are measured from the pivot, so adding the pivot gives 0..1 across the
        // rect. For example, width 200, pivot 0.5 and local x 50 give 0.75.
        Vector2 normalizedLocalPoint = new Vector2(
            pivotCorrection.x + local.x / _image.rectTransform.rect.width,
            pivotCorrection.y + local.y / _image.rectTransform.rect.height);

        Vector2 coord = new Vector2(
            _image.sprite.rect.x + normalizedLocalPoint.x * _image.sprite.rect.width,
            _image.sprite.rect.y + normalizedLocalPoint.y * _image.sprite.rect.height);

        // Converts sprite-rect pixels to texture UV. For example, sprite rect x 64 and width 128
        // at 0.75 give pixel 160, which over a texture width of 256 gives 0.625.
        coord.x /= _image.sprite.texture.width;
        coord.y /= _image.sprite.texture.height;
        Color color = _image.sprite.texture.GetPixelBilinear(coord.x, coord.y);
        return color.a > 0.1f;
    }
}
