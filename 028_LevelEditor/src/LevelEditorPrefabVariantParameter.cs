/*
 * Lets a placed level-editor object switch to another prefab variant through up to two menu
 * parameters. The "complex" choice picks a position in the nested PlaceableObjectData variant
 * tree, and the "type" choice picks among the type variants of the current owner.
 * CreateParameterEntries first computes the object's index path, from the top-level data down to
 * its own variant, into the static _currentID, then builds the menu entries. The UpdatePOD and
 * UpdateType callbacks read that path back and pass the chosen variant to CyclePrefab, which
 * replaces the selected object. Read, Write and CopyFromComponent move the two chosen indices
 * between UGC data and copies of the object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static ScriptableObjects.PlaceableObjectData;
using static ScriptableObjects.PlaceableVariant_Type;
using FG.Common;
using MIVAREX.Utility;
using Albenia.Framework;

[RequireComponent(typeof(LevelEditorPlaceableObject))]
public class LevelEditorPrefabVariantParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
    /// <summary>
    /// Supplies the JSON key and menu name for the type choice; when null, no type index is read or
    /// written.
    /// </summary>
    [SerializeField] private LevelEditorPrefabVariantParameterSetting variantSettings;
    /// <summary>
    /// Supplies the JSON key and menu name for the complex choice; when null, no complex index is
    /// read or written.
    /// </summary>
    [SerializeField] private LevelEditorPrefabVariantParameterSetting ComplexvariantSettings;

    /// <summary>
    /// Index of the chosen type variant, saved under variantSettings' key and clamped by UpdatePOD
    /// when the complex choice changes.
    /// </summary>
    [HideInInspector] public int _currentSettingIndex = 0;
    /// <summary>
    /// Index chosen at this component's depth in the variant path, saved under
    /// ComplexvariantSettings' key.
    /// </summary>
    [HideInInspector] public int _currentSettingIndex_Complex = 0;

    public LevelEditorPrefabVariantParameterSetting Settings => variantSettings;
    /// <summary>
    /// Position of this component among the LevelEditorPrefabVariantParameter components on the
    /// same GameObject, set in Awake. It picks which entry of _currentID the complex menu edits, so
    /// the first component edits _currentID[0] and the second _currentID[1]. It stays -1 until
    /// Awake runs.
    /// </summary>
    int _complexPodDepth = -1;

    LevelEditorPrefabVariantParameter[] _siblings;

    void Awake()
    {
        // The loop below takes this component's index in the returned array as its depth.
        _siblings = GetComponents<LevelEditorPrefabVariantParameter>();

        for (int ii = 0; ii < _siblings.Length; ii++)
        {
            if (_siblings[ii] == this)
            {
                _complexPodDepth = ii;
            }
        }
    } 
    
    // Load parameter values from UGC
    public override void Read(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        // Set variant type
        if (variantSettings != null)
        {
            // A nullable int lets a missing key be told apart from a stored 0.
            int? parameter = schema.GetParameterByKey<int?>(variantSettings.JSONParamName);
            
            // A missing type key returns before the complex key is looked at, so both indices keep
            // their current values in that case.
            if (!parameter.HasValue)
                return;
            
            _currentSettingIndex = parameter.Value;
        }
        
        // Set complex variant
        if (ComplexvariantSettings != null)
        {
            int? parameter = schema.GetParameterByKey<int?>(ComplexvariantSettings.JSONParamName);
            
            if (!parameter.HasValue)
                return;
            
            _currentSettingIndex_Complex = parameter.Value;
        }
    }

    // Set parameter values from UGC
    public override void Write(FG.Common.LevelEditor.Serialization.UGCObjectDataSchema schema)
    {
        // Set variant type
        if (variantSettings != null)
            schema.SetParameterByKey(variantSettings.JSONParamName, _currentSettingIndex);
        
        // Set complex variant
        if (ComplexvariantSettings != null)
            schema.SetParameterByKey(ComplexvariantSettings.JSONParamName, _currentSettingIndex_Complex);
    }

    // Copy parameter values when rotating, cloning etc.
    public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
    {
        // Set pod type
        LevelEditorPrefabVariantParameter[] components = originalObject.GetComponents<LevelEditorPrefabVariantParameter>();
        
        // Only logs; the loop below then runs over whatever array was returned.
        if(components.IsNull() || components.Length == 0)
            GDbg.DebugLogError("Failed to copy LevelEditorPrefabVariantParameter");

        for(var ii = 0; ii< components.Length;ii++)
        {
            var componentToCopy = components[ii];
            // Components are paired by sharing the same settings asset, so with several variant
            // parameters on one object each copies from its counterpart; only the first match is
            // used.
            if (componentToCopy.variantSettings == variantSettings )
            {
                _currentSettingIndex = componentToCopy._currentSettingIndex;
                _currentSettingIndex_Complex = componentToCopy._currentSettingIndex_Complex;
                break;
            }
        }
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
        // Copy the parameters of the first instance
        CopyFromComponent(originalObject);
    }

    // Generate parameter menu entries
    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        var obj_data = obj.ObjectData.Owner;
        // Stored in the static field so that the menu callbacks, which run later, can rebuild the
        // selection path.
        _currentID = GetIndexID(obj.ObjectData);
        
        List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry> results = new List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry>();
        
        // Gather complex parameter options
        
        if ( obj_data.Owner != null)
        {
            var complexVariants = MakeParameterOptionsForComplex(obj_data);
            if(complexVariants.IsNotNull() && complexVariants.Length != 0)
                results.AddRange(complexVariants);
        }

        var variants = GetTypeVariants(obj.ObjectData);
        if (variants != null)
        {
            // The last path entry is the object's own position among its owner's variants, used as
            // the preselected type index.
            var typeVariants = MakeParameterOptionsForType(_currentID[_currentID.Count-1], variants);
            if(typeVariants.IsNotNull() && typeVariants.Length != 0)
                results.AddRange(typeVariants);
        }

        return results.ToArray();
    }


    /// <summary>
    /// Returns null when the owner yields no type-variant list, which makes CreateParameterEntries
    /// skip the type entry.
    /// </summary>
    static List<ScriptableObjects.PlaceableVariant_Base> GetTypeVariants(ScriptableObjects.PlaceableVariant_Base ObjectData)
    {
        return ObjectData.Owner.GetVariants<ScriptableObjects.PlaceableVariant_Type>()?.ConvertAll(x => (ScriptableObjects.PlaceableVariant_Base)x);
    }
    
    /// <summary>
    /// Walks from the variant's owner up through each Owner, recording at every level the index of
    /// the entry that leads down: the variant itself at the first level, and above it the POD
    /// variant whose POD is the level just left. If the variant is at index 1 of data A and A is
    /// the POD of the entry at index 3 of the top-level data, the result is [3, 1]. A level with no
    /// match contributes -1.
    /// </summary>
    List<int> GetIndexID(ScriptableObjects.PlaceableVariant_Base variant)
    {
        ScriptableObjects.PlaceableObjectData owner = variant.Owner;
        
        ScriptableObjects.PlaceableObjectData lastOwner = null;
        
        List<int> results = new List<int>();

        while (owner != null)
        {
            
        
            var parents = owner.GetVariants<ScriptableObjects.PlaceableVariant_Base>();


            int variantResult = -1;
            for (int ii = 0, count = parents.Count; ii < count; ++ii)
            {
                if (parents[ii] is ScriptableObjects.PlaceableVariant_POD pod && lastOwner != null)
                {
                    if (pod.POD == lastOwner)
                    {
                        variantResult = ii;
                        break;
                    }
                    
                }
                else if (parents[ii] == variant)
                {
                    variantResult = ii;
                    break;
                }
            }
            
            // Inserting at the front keeps the top-level index first, since the walk goes
            // bottom-up.
            if(results.Count == 0)
                results.Add(variantResult);
            else
                results.Insert(0, variantResult);
            
            lastOwner = owner;
            owner = owner.Owner;
        }
        
        return results;
    }
    
       
    /// <summary>
    /// Climbs from objectPOD's owner to the data that has no owner and returns its variants;
    /// objectPOD.Owner must not be null.
    /// </summary>
    List<ScriptableObjects.PlaceableVariant_Base> GetTopLevelVariants(ScriptableObjects.PlaceableObjectData objectPOD)
    {
        ScriptableObjects.PlaceableObjectData parent = objectPOD.Owner;
        while (parent.Owner != null)
        {
            parent = parent.Owner;
        }
        return parent.GetVariants<ScriptableObjects.PlaceableVariant_Base>();
    }
    
    /// <summary>
    /// Builds the complex menu entry. It starts from the top-level variant at _currentID[0], lists
    /// the parameter names of every variant owned by the resolved variant's owner, and preselects
    /// _currentID[_complexPodDepth], with UpdatePOD as the change callback.
    /// </summary>
    LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] MakeParameterOptionsForComplex(ScriptableObjects.PlaceableObjectData objectPOD)
    {
        var variants_base = GetTopLevelVariants(objectPOD);
        
        ScriptableObjects.PlaceableVariant_Base variant_base = variants_base[_currentID[0]];
        if (variant_base is ScriptableObjects.PlaceableVariant_POD pod ) {
            for (var ii = 1; ii <= _complexPodDepth; ii++)
            {
                variant_base = pod.GetVariants<ScriptableObjects.PlaceableVariant_Base>()[ii];
            }
        }

        // The option list and the preselected index below both refer to this list, so the path
        // entry at this depth must fall within it.
        var variants = variant_base.Owner.GetVariants<ScriptableObjects.PlaceableVariant_Base>();
        var options = new string[variants.Count];
        for (int i = 0, count = variants.Count; i < count; ++i)
        {
            var variant = variants[i];
            options[i] = LevelEditorStringIDUtils.GetGeneric(((IParameterisableVariant)variant).GetParameterName());
        }
        
        var index = _currentID[_complexPodDepth];
        // Stored so that Write saves the index the menu shows.
        _currentSettingIndex_Complex = index;
        return ParameterUtils.CreateSingleStringEntryArray(   ComplexvariantSettings.EditorName,
                 index, options, ParameterWrapMode.Wrap,
                 new ParameterChangedIndex(UpdatePOD),
                 null,
                 !ParameterUtils.VariantsHaveSameCost(variants[index]));
    }
    
    /// <summary>
    /// Builds the type entry from the parameter names of the given variants and preselects index,
    /// which is also stored in _currentSettingIndex; UpdateType is the change callback, and index
    /// must be within options.
    /// </summary>
    LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] MakeParameterOptionsForType(   int index, IReadOnlyList<ScriptableObjects.PlaceableVariant_Base> options)
    {
        var names = new string[options.Count];
        for (int i = 0, count = options.Count; i < count; ++i)
        {
            names[i] = LevelEditorStringIDUtils.GetGeneric(((IParameterisableVariant)options[i]).GetParameterName());
        }

        _currentSettingIndex = index;
        return ParameterUtils.CreateSingleStringEntryArray(   LevelEditorStringIDUtils.GetGeneric(variantSettings.EditorName),
                 _currentSettingIndex, names, ParameterWrapMode.Wrap,
                 new ParameterChangedIndex(UpdateType),
                 null,
                 !ParameterUtils.VariantsHaveSameCost(options[index]));
    }

    /// <summary>
    /// Static, so every instance shares one path. CreateParameterEntries must set it before
    /// UpdatePOD runs, and it holds the path of whichever object's menu was built last.
    /// </summary>
    private static List<int> _currentID;
    /// <summary>
    /// Writes the picked index into the path at this component's depth and resolves a variant from
    /// the top level of the selected object's data along the middle path entries. It then moves to
    /// one of the new prefab's type variants before cycling.
    /// </summary>
    void UpdatePOD(int index)
    {
        _currentID[_complexPodDepth] = index;
        _currentSettingIndex_Complex = index;
        
        var variants_base = GetTopLevelVariants(LevelEditorManager.Instance.SelectedObject.ObjectData.Owner);
        ScriptableObjects.PlaceableVariant_Base variant_base = variants_base[_currentID[0]];
        if (variant_base is ScriptableObjects.PlaceableVariant_POD pod ) {
            for (var ii = 1; ii < _currentID.Count - 1; ii++)
            {
                variant_base =pod.GetVariants<ScriptableObjects.PlaceableVariant_Base>()[_currentID[ii]];
            }
        }
        
        var typeVariants = GetTypeVariants(variant_base.Prefab.GetComponent<LevelEditorPlaceableObject>().ObjectData);
        
        if (typeVariants != null && typeVariants.Count > 0)
        {
            // Keeps the previous type choice where the new prefab has enough type variants: with a
            // previous index of 3 and two type variants, Min(3, 1) picks index 1.
            _currentSettingIndex = Mathf.Min(_currentSettingIndex, typeVariants.Count - 1);
            variant_base = typeVariants[_currentSettingIndex];
        }
            
        // Receives the type variant, or the variant found along the path when the new prefab has
        // no type variants.
        CyclePrefab(variant_base);
    }
    void UpdateType(int index)
    {
        _currentSettingIndex = index;

        // index comes from the type menu, whose options were built from this same list.
        var variant_base = GetTypeVariants(LevelEditorManager.Instance.SelectedObject.ObjectData)[index];
        CyclePrefab(variant_base);
    }

    // Replace selected object with our new one!
    public void CyclePrefab(ScriptableObjects.PlaceableVariant_Base nextVariant)
    {
        // Prevent cycle when we are disabled!
        // This can happen if we are clicking on another object!
        if (gameObject.activeInHierarchy == false)
           return;

        GameObject prefab = nextVariant.Prefab;
        LevelEditorPlaceableObject placeable = prefab.GetComponent<LevelEditorPlaceableObject>(); 
        GameObject nextPrefab = placeable.gameObject;

        // Do the same size search!
        if (variantSettings != null 
            && variantSettings.considerSizes 
            || ComplexvariantSettings != null 
            && ComplexvariantSettings.considerSizes)
        {
            // Runs when either settings asset exists with considerSizes set, since && binds
            // tighter than ||. It swaps the chosen variant for the variant of the same owner that
            // matches the current object's size. The current ObjectData must be a
            // PlaceableVariant_Size, or the cast throws InvalidCastException.
            nextVariant = placeable.ObjectData.Owner.GetObjectVariant(((ScriptableObjects.PlaceableVariant_Size)GetComponent<LevelEditorPlaceableObject>().ObjectData).Size);
        }

        // The replacement goes through ParameterUtils.ReplaceSelectedObject with the final
        // variant; otherwise an error naming the type settings asset is logged.
        if (nextPrefab != null)
            ParameterUtils.ReplaceSelectedObject(nextVariant);
        else
        {
            GDbg.DebugLogError("Could not cycle in LevelEditorPrefabVariantParameter " + variantSettings.name + " for " + this);
        }
    }
}
