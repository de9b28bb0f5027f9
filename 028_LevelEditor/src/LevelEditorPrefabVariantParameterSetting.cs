/*
 * An asset that configures one variant parameter: the JSON key its index is saved under, the menu
 * name, whether CyclePrefab matches sizes, and a list of named prefabs.
 */
using UnityEngine;
using ScriptableObjects;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "PrefabVariantSetting", menuName = "Albenia/Scriptable Objects/Prefab Variant Parameter Setting")]
public class LevelEditorPrefabVariantParameterSetting : ScriptableObject
{
    [SerializeField] private PrefabVariantSettingStruct[] _settings;
    [SerializeField] private string _editorName = "UNDEFINED";
    [SerializeField] private string _jsonParamName = "UNDEFINED";
    /// <summary>
    /// Read by LevelEditorPrefabVariantParameter.CyclePrefab; when set, the chosen variant is
    /// swapped for the one matching the current object's size.
    /// </summary>
    public bool considerSizes = true;
    
    public string EditorName => GetEditorNameID(_editorName);
    
    public string GetEditorNameID(string text)
    {
        // Lower-cases the stored name before the generic string lookup.
        return LevelEditorStringIDUtils.GetGeneric(text.ToLower());
    }

    public string JSONParamName => _jsonParamName;

    public PrefabVariantSettingStruct[] Settings => _settings;

    // Get setting names for variants
    public string[] GetSettingNames<T>(PlaceableObjectData pod)
        where T : ScriptableObjects.PlaceableVariant_Base
    {
        // Names come back in the same order as pod's variants of type T, so an index into the
        // result matches an index into that list.
        List<T> variants = pod.GetVariants<T>();
        string[] names = new string[variants.Count];

        for (int i = 0; i < variants.Count; ++i)
        {
            T variant = variants[i];
            names[i] = variant.GetName();
        }

        return names;
    }
 
    [System.Serializable]
    public struct PrefabVariantSettingStruct
    {
        public string EditorName;
        public GameObject prefab;
    }
}
