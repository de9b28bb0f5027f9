/*
 * Passes a selected colour to every SkinPatternOptionViewModel beneath this object.
 */
using UnityEngine;


public class SkinPatternSpriteColourResponder : MonoBehaviour
{
    private SkinPatternOptionViewModel[] _patternSprites;       

    public void OnSelectedColourUpdated(ColourOption selected)
    {
        // The children are looked up again while the cache is null or empty.
        if (_patternSprites == null || _patternSprites.Length < 1)
        {
            _patternSprites = GetComponentsInChildren<SkinPatternOptionViewModel>();
        }

        for (int i = 0; i < _patternSprites.Length; ++i)
        {
            _patternSprites[i].UpdateColour(selected);
        }
    }
}
