using System;
using FG.Common;
using UnityEngine;
using Albenia.Framework;
using MIVAREX.Utility;
using UnityEngine.Serialization;

public class LevelEditorCircularBumperAmountParameter : LevelEditorStringStructParameter<LevelEditorCircularBumperAmountParameter.CircularBumperAmountStruct>
{
    private int _defaultSetting = 0;
    private int _cloneSetting = 0;

    [SerializeField]
    private COMMON_SpinningBollards _smallBollards;
    [SerializeField]
    private Transform _smallBollardParent;
    [SerializeField]
    private COMMON_SpinningBollards _largeBollards;
    [SerializeField]
    private Transform _largeBollardParent;

    private CompoundSimpleGroup _compound;
    private LevelEditorPlaceableObject _placeableObject;

    [System.Serializable]
    public struct CircularBumperAmountStruct : IParameterStringStruct
    {
        public string EditorName;
        public uint SmallAmounts;
        public uint LargeAmounts;

        public string GetEditorName()
        {
            return EditorName;
        }
    }


    protected void Awake()
    {
        // Captures the serialized starting index as the default before any read or copy changes
        // it.
        _defaultSetting = _currentVal;
        _compound = GetComponent<CompoundSimpleGroup>();
        _placeableObject = GetComponent<LevelEditorPlaceableObject>();
    }

    protected override LevelEditorGenericParameter<int> GetComponent(LevelEditorPlaceableObject placeable)
    {
        // Duplication lookup resolves to this parameter type on the placeable.
        return placeable.GetComponent<LevelEditorCircularBumperAmountParameter>();
    }

    protected override void OnValueChanged(CircularBumperAmountStruct setting)
    {
        _smallBollards.SetBollardCount(setting.SmallAmounts);
        _largeBollards.SetBollardCount(setting.LargeAmounts);

        // Check if need to reset layers for new route points.
        _compound.CacheComponents();

        // Hack for the circular bumper's compound collider. For optimisation, we check if we 
        // are in the level editor and this is the selected object only.
        if (Helpers.IsNotNull(LevelEditorManager.Instance) && LevelEditorManager.Instance.SelectedObject == _placeableObject)
        {
            _compound.ReloadFromParams(); // Reloads our compound collider to be aligned with the serialized data
            _placeableObject.FindDefaultLayers();
            _placeableObject.FindDefaultLayers();
            // New bollards are moved onto the selection layer so they are selectable and
            // highlighted with the rest of the object.
            if (_placeableObject.LayersChanged) // Edge case, set selected object added the small and large bollards to the wrong layers
            {
                if (Helpers.IsNotNull(_smallBollardParent))
                {
                    for (int i = 0; i < _smallBollardParent.childCount; i++)
                    {
                        _smallBollardParent.GetChild(i).gameObject.layer = LevelEditorPlaceableObject.SelectionLayer;
                    }
                }

                if (Helpers.IsNotNull(_largeBollardParent))
                {
                    for (int i = 0; i < _largeBollardParent.childCount; i++)
                    {
                        _largeBollardParent.GetChild(i).gameObject.layer = LevelEditorPlaceableObject.SelectionLayer;
                    }
                }
              
            }


            // Notifies the editor after the layers and collider are rebuilt, so it sees the final
            // state.
            LevelEditorManager.Instance.OnSelectedObjectUpdated();
        }
    }
}
