/*
 * Lets a cannon-style placeable choose its ammo from a serialized list, pushes the chosen prefab
 * to every active IParameterAmmoTypeResponder below it, and saves the choice as an index in the
 * UGC schema. SetAmmoTypeIndex is the one place that clamps the index and notifies responders, and
 * Start, Read, cloning and the menu all go through it. Cannons flagged as legacy-loaded skip Start
 * and Read, and instead have their old integer projectile converted to a matching index when the
 * menu is built.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using Levels.Obstacles;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorAmmoTypeParameter : LevelEditorPlaceableParameterHandler
{
    [SerializeField]
    private LevelEditorCommonPrefabSpawnerTimed _cannon;

    public string AmmoTypeEditorName => _ammoTypeEditorNameLocKey;

    // When LevelEditorAmmoTypeParameter is created by cloning an object, flag it so OnStart
    // does not try to recalculate ammo type (as the index can be wrong if ammo types have changed).
    private bool spawnedFromClone = false;
    public string[] AmmoTypeNames
    {
        get 
        { 
            // Names are built once and cached, so later changes to _ammoType are not reflected.
            if (_ammoTypeNames == null) 
            {
                _ammoTypeNames = new string[_ammoType.Length];
                for(var i = 0; i < _ammoType.Length; i++)
                {
                    _ammoTypeNames[i] = _ammoType[i].LocalisedEditorName;
                }
            }
            return _ammoTypeNames;
        }
        
    }

    [SerializeField]
    private string _ammoTypeEditorNameLocKey = "wle_param_83";    

    [Serializable]
    public struct AmmoType
    {
        public string EditorName;
        public UnityEngine.GameObject ammoType;
        public string LocalisedEditorName => LevelEditorStringIDUtils.GetAmmoType(EditorName);
    }

    [SerializeField]
    private AmmoType[] _ammoType;
    private string[] _ammoTypeNames;

    const string AMMO_TYPE_PARAM_NAME = "AmmoTypeIndexParam";

    const string RANDOM_AMMO_TYPE_STRING = "Random";
    [SerializeField]
    private int _AmmoTypeIndex = 1;
    public int AmmoTypeIndex
    {
        get => _AmmoTypeIndex;
        set => SetAmmoTypeIndex(value);
    }

    private void SetAmmoTypeIndex(int typeIndex)
    {
        // Indices that are too high are logged and then clamped, while negative indices are
        // clamped to 0 without a warning; with three entries, 5 becomes 2.
        if (typeIndex >= _ammoType.Length)
            GDbg.DebugLogWarning("LevelEditorAmmoTypeParameter has invalid index" + this);

        _AmmoTypeIndex = Mathf.Clamp(typeIndex, 0, _ammoType.Length - 1);

        // Without the includeInactive flag, only active children are found.
        var comps = GetComponentsInChildren<IParameterAmmoTypeResponder>();
        var ammoType = _ammoType[AmmoTypeIndex];
        
        // Check for the random ammo type and call the function on responders.
        if (ammoType.EditorName == RANDOM_AMMO_TYPE_STRING)
        {
            // Create a list of ammo types that is entirely made up of the ammo types, excluding the
            // random (first element in the array).
            var ammoTypes = new System.Collections.Generic.List<GameObject>();
            // Every entry whose name is Random is left out, wherever it sits in the array.
            for (int i = 0; i < _ammoType.Length; i++)
            {
                if (_ammoType[i].EditorName != RANDOM_AMMO_TYPE_STRING)
                    ammoTypes.Add(_ammoType[i].ammoType);
            }

            foreach (var comp in comps)
            {
                comp.SetMultipleAmmoTypes(ammoTypes.ToArray());
            }
        }
        else
        {
            var type = ammoType.ammoType;

            foreach (var comp in comps)
            {
                comp.SetAmmoType(type);
            }
        }
    }

    void Start()
    {
        if (Helpers.IsNotNull(_cannon))
        {
            bool legacyCannon = _cannon && _cannon.LegacyAmmoLoaded;
            // A clone keeps the index copied in CopyFromComponent, so it is not reapplied here;
            // legacy cannons keep their legacy ammo until it is converted.
            if (!legacyCannon && !spawnedFromClone)
            {
                // Make sure type set correctly on start.
                SetAmmoTypeIndex(AmmoTypeIndex);
            }
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        if (Helpers.IsNotNull(_cannon) && !_cannon.LegacyAmmoLoaded)
        {
            // A schema without an index leaves the current serialized index in place.
            if (!schema.AmmoTypeIndex.HasValue)
                return;

            _AmmoTypeIndex = schema.AmmoTypeIndex.Value;
            SetAmmoTypeIndex(_AmmoTypeIndex);
        }
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        // The index is written even for legacy cannons.
        schema.AmmoTypeIndex = _AmmoTypeIndex;
    }

    public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        var otherParameter = originalObject.GetComponent<LevelEditorAmmoTypeParameter>();
        if (Helpers.IsNull(otherParameter))
        {
            GDbg.DebugLogError("Failed to copy LevelEditorAmmoTypeParameter");
            // The early return happens only when the reference itself is null; otherwise copying
            // continues after the error is logged.
            if (ReferenceEquals(otherParameter, null))
                return;
        }

        SetAmmoTypeIndex(otherParameter._AmmoTypeIndex);
        // This must be set before this object's Start runs for the skip to take effect.
        spawnedFromClone = true;
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        CopyFromComponent(originalObject);
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(
        LevelEditorPlaceableObject obj)
    {
        // Convert from legacy enum
        if (Helpers.IsNotNull(_cannon) && _cannon.LegacyAmmoLoaded)
        {
            LegacyToNewValueConvertor();
        }

        ParameterSelected selected = null;
        if (_shouldPreview)
        {
            selected = PreviewParameters;
        }
        
        return ParameterUtils.CreateSingleStringEntryArray(AmmoTypeEditorName, AmmoTypeIndex, AmmoTypeNames,
            ParameterWrapMode.Wrap, (index) =>
            {
                // Assigning through the property clamps the index and notifies responders.
                AmmoTypeIndex = index;
            }, selected);
    }

    void LegacyToNewValueConvertor()
    {
        // LegacyInt indexes the manager's shared projectile list; if the current entry already
        // uses that prefab, nothing changes.
        GameObject legacyAmmo = LevelEditorParametersManager.Instance._cannonProjectiles[_cannon.LegacyInt];
        if (legacyAmmo == _ammoType[AmmoTypeIndex].ammoType)
            return;

        // The first entry with the same prefab wins; if none matches, the index stays as it was.
        for (var i = 0; i < _ammoType.Length; i++)
        {
            if (_ammoType[i].ammoType == legacyAmmo)
            {
                // Found our new value convert
                AmmoTypeIndex = i;
                break;
            }
        }
    }
}
