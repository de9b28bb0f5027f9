/*
 * Asset holding category visual data, exposed as the same serialized array rather than a copy.
 */
using UnityEngine;
using FG.Common;

[System.Serializable]
public class CarrouselTabModel : ScriptableObject
{
    [SerializeField]
    private CategoryVisualData[] _categoryTabData;
    public CategoryVisualData[] CategoryTabData => _categoryTabData;
}
