/*
 * Represents one legacy parameter type and builds the parameter-menu entries for that type on a
 * placeable object. CreateParameterEntries first checks that the object carries this item's flag.
 * It then hands off to a builder for sizes, texture patterns, the wheel maze, compound groups or
 * aggregate behaviours. Each builder reads the object's current state to pick the starting index,
 * and wraps a callback that writes the user's choice back. Most callbacks go through the public
 * static Update and Toggle methods, whose overloads can also target ParameterUtils.SelectedObject.
 * A compound group change reloads the group from its params and rebuilds the menu.
 */
using System;
using System.Collections.Generic;
using ScriptableObjects;
using UnityEngine;
using FG.Common;
using MIVAREX.Utility;
using Albenia.Framework;

/// <summary>
/// Adds an asset-creation menu entry so instances of this item can be created as assets in the
/// Unity editor.
/// </summary>
[CreateAssetMenu(fileName = "LegacyOrderItem", menuName = "Albenia/Scriptable Objects/Parameter Order Item - Legacy")]
public class LevelEditorParameterOrderItemLegacy : LevelEditorParameterOrderItem
{
    /// <summary>
    /// The single legacy flag this item answers to. It is compared for equality in
    /// RespondsToParameterType and tested with HasFlag against the object's parameter types.
    /// </summary>
    [SerializeField]
    private LevelEditorParametersManager.LegacyParameterTypes _type;
    public LevelEditorParametersManager.LegacyParameterTypes Type { get { return _type; } } 

    /// <summary>
    /// Matches only exactly: a combined flag value matches only when it equals _type, not when it
    /// merely contains it.
    /// </summary>
    public override bool RespondsToParameterType(LevelEditorParametersManager.LegacyParameterTypes type)
        {
        return _type == type;
    }

    /// <summary>
    /// The name is the enum member's name, e.g. MultipleSizes.
    /// </summary>
    public override string ParameterName()
    {
        return _type.ToString();
    }

    public override bool IsLegacy()
    {
        return true;
        }

    /// <summary>
    /// Null is returned in several cases: the object is missing, the object lacks this flag, the
    /// type is OnOff, or the type is not listed. Callers must treat null as no entries.
    /// </summary>
    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        if (Helpers.IsNull(obj) || !obj.ParameterTypes.HasFlag(_type))
        {
            return null;
        }

        switch (_type)
        {
            case LevelEditorParametersManager.LegacyParameterTypes.MultipleSizes:
                return CreateSizeSelection(obj);
            case LevelEditorParametersManager.LegacyParameterTypes.VanillaBalloonColours:
                return CreatePatternSelection(obj);
            case LevelEditorParametersManager.LegacyParameterTypes.OnOff:
                return null;
            case LevelEditorParametersManager.LegacyParameterTypes.WheelMaze:
                return CreateWheelMazeItems(obj);
            case LevelEditorParametersManager.LegacyParameterTypes.CompoundSimpleGroups:
                return CreateCompoundSimpleGroups(obj);
            case LevelEditorParametersManager.LegacyParameterTypes.CompoundAggregateBehaviour:
                return CreateAggregateBehaviours(obj);
            default:
                return null;
        }
    }

    /// <summary>
    /// An object that also carries CompoundSimpleGroups has its size change routed through the
    /// compound updater.
    /// </summary>
    private LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateSizeSelection(LevelEditorPlaceableObject obj)
    {
        bool isCompound = obj.ParameterTypes.HasFlag(LevelEditorParametersManager.LegacyParameterTypes.CompoundSimpleGroups);
        return CreateSizeSelection(obj, isCompound);
    }

    /// <summary>
    /// Builds one wrapping string entry listing the localised name of every size variant, with the
    /// object's current size preselected. Null and an error log result when no sizes are defined.
    /// </summary>
    private LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateSizeSelection(
        LevelEditorPlaceableObject obj, bool isCompound)
    {
        // Stays 0, the first size, when the current size is not found, so the menu still opens on
        // a valid entry.
        int currentIndex = 0;

        List<PlaceableObjectData.ObjectSize> allVariantSizes = ParameterUtils.GetObjectSizes(obj);

        if (Helpers.IsNotNull(allVariantSizes) && allVariantSizes.Count > 0)
        {
            string[] sizeNames = new string[allVariantSizes.Count];

            bool foundDefaultSize = false;
            // Only size variants supply a current size. For other object data the names array
            // stays all null and foundDefaultSize stays false, which logs the error below.
            if (obj.ObjectData is PlaceableVariant_Size)
            {
                // Names are filled for every variant size, and the current index is found in the
                // same list so it matches the menu entries.
                for (int i = 0; i < allVariantSizes.Count; i++)
                {
                    sizeNames[i] = LevelEditorStringIDUtils.GetGeneric(ParameterUtils.SizeNameFromObject(allVariantSizes[i]));

                    // Example: sizes [Small, Medium, Large] with the object at Medium give
                    // currentIndex 1. If more than one entry matches, the last one wins.
                    if (allVariantSizes[i] == (obj.ObjectData as PlaceableVariant_Size).Size)
                    {
                        currentIndex = i;
                        foundDefaultSize = true;
                    }
                }
            }

            // Logged but not fatal: the entry is still built, opening on index 0.
            if (!foundDefaultSize)
            {
                GDbg.DebugLogError("Selected GameObject " + obj.name + " does not have a size that matches the available prefabs");
            }

            // The compound path updates the obj captured when the menu was built.
            ParameterChangedIndex setSizeIndex = new ParameterChangedIndex((callbackIndex) =>
            {
                ParameterUtils.UpdateObjectSizeCompound(obj, callbackIndex);
            });

            // The general path resolves its target when the change fires, through
            // ParameterUtils.SelectedObject, not through the captured obj.
            ParameterChangedIndex setGeneralSizeIndex = new ParameterChangedIndex((callbackIndex) =>
            {
                ParameterUtils.UpdateObjectSize(ParameterUtils.SelectedObject, callbackIndex);
            });

            ParameterChangedIndex setSize = isCompound ? setSizeIndex : setGeneralSizeIndex;

            // hasDifferingCost is true when ParameterUtils.SizeVariantsHaveSameCost reports that
            // the variants differ in cost. The names are passed to the entry builder in an
            // ArrayList.
            return ParameterUtils.CreateSingleStringEntryArray("wle_size", currentIndex, new System.Collections.ArrayList(sizeNames), ParameterWrapMode.Wrap,
                                                               setSize,
                                                               hasDifferingCost: !ParameterUtils.SizeVariantsHaveSameCost(obj));
        }
        else
        {
            GDbg.DebugLogError("Selected GameObject " + obj.name + " is tagged as having sizes but no sizes were defined!");
            return null;
        }
    }

    /// <summary>
    /// Builds a bitmap entry of the allowed texture patterns, preselecting the one whose texture
    /// name matches the texture currently on the first object's renderer. Null is returned unless
    /// three things hold: the first object has a MeshRenderer, the placeable has
    /// LevelEditorTextureSwapData, and a non-empty texture name is found.
    /// </summary>
    private LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreatePatternSelection(LevelEditorPlaceableObject obj)
    {
        int currentIndex = 0;
        List<LevelEditorParametersManager.TexturePattern> allowedPatterns = LevelEditorParametersManager.Instance.GetAllowedObjectTextures(obj);

        // Sprites are filled only on the success path below; on any other path the array is
        // dropped and null is returned.
        Sprite[] patternSprites = new Sprite[allowedPatterns.Count];

        if (obj.Objects[0].TryGetComponent<MeshRenderer>(out MeshRenderer renderer) &&
            obj.TryGetComponent<LevelEditorTextureSwapData>(out LevelEditorTextureSwapData textureSwapData))
        {
            string name = textureSwapData.GetTextureName(renderer, 0);
            if (!string.IsNullOrEmpty(name))
            {
                // The name is cut at its last space, so "Pattern 2" becomes "Pattern" for
                // comparison with the pattern texture names. A name with no space is used whole.
                int index = name.LastIndexOf(' ');
                string materialName = name;
                if (index >= 0)
                    materialName = name.Substring(0, index);

                for (int i = 0; i < allowedPatterns.Count; i++)
                {
                    patternSprites[i] = allowedPatterns[i].patternSprite;
                    // If no pattern matches, currentIndex stays 0; if several match, the last one
                    // wins.
                    if(allowedPatterns[i].texture.name == materialName)
                    {
                        currentIndex = i;
                    }
                }

                // The callback captures the allowed list fetched here, so the index it receives
                // refers to the same list the menu was built from.
                ParameterChangedIndex setPattern = new ParameterChangedIndex((index) => 
                {
                    UpdatePattern(obj, index, allowedPatterns);
                });

                return ParameterUtils.CreateSingleBitmapEntryArray("Style", currentIndex, patternSprites, ParameterWrapMode.Wrap,
                                                                   setPattern);
            }
        }

        return null;
    }

    /// <summary>
    /// Builds a single bool entry showing whether the object's active-object component is set to
    /// start active. Toggling the entry calls ToggleOnOff on the captured object.
    /// </summary>
    private LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateOnOffSelection(LevelEditorPlaceableObject obj)
    {
        //We only want to check the first child in case there is more than one selectable per tool
        LevelEditorActiveObjectBase componentWithActiveObj = obj.Objects[0].GetComponent<LevelEditorActiveObjectBase>();

        // Falls back to searching every child of the placeable when the first object has no such
        // component.
        if (Helpers.IsNull(componentWithActiveObj)) { componentWithActiveObj = obj.GetComponentInChildren<LevelEditorActiveObjectBase>(); }

        bool isObjectSetActive = componentWithActiveObj.IsObjectSetStartActive();

        Action<bool> setOnOffCallback = (isOn) =>
        {
            ToggleOnOff(obj, isOn);
        };

        return ParameterUtils.CreateSingleBoolEntryArray("wle_toolstatus_on", isObjectSetActive, ParameterWrapMode.Wrap,
                                                                            setOnOffCallback);
    }

    /// <summary>
    /// Wheel maze objects supply their own entries through WheelMazeEditor. The result is null when
    /// that component is absent.
    /// </summary>
    private LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateWheelMazeItems(LevelEditorPlaceableObject obj)
    {
        var editor = obj.GetComponent<WheelMazeEditor>();
        if(Helpers.IsNull(editor))
        {
            return null;
        }

        return editor.CreateParameters();
    }

    /// <summary>
    /// For each range of the object's CompoundSimpleGroup, adds a group selector when the range has
    /// more than one element. It also adds a count selector when the range is numbered and a
    /// non-empty group is chosen.
    /// </summary>
    private LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateCompoundSimpleGroups(LevelEditorPlaceableObject obj)
    {
        var entries = new List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry>();
        CompoundSimpleGroup csg = obj.GetComponent<CompoundSimpleGroup>();
        foreach (var range in csg.Ranges)
        {
            // A null range, or a group with no element numbers, adds nothing for that range.
            int numberOfElements = csg.ElementNumbers.Length;
            if (range != null && numberOfElements > 0)
            {
                int rangeIndex = csg.GetParamsIndexForRange(range);
                // Menu slot 0 is always the range's empty name, so group j of the available list
                // shows at menu index j + 1.
                List<string> groupNames = new List<string> { range.EditorEmptyName };
                groupNames.AddRange(csg.GetAvailableGroupNames(range));
                int currentIndex = 0;

                int[] groups = csg.GetAvailableGroupIndexes(range);
                for (int j = 0; j < groups.Length; j++)
                {
                    // Example: available groups [4, 7, 9] with stored group 7 give currentIndex 2.
                    // No match leaves 0, the empty slot.
                    if (groups[j] == csg.GetGroupIndexForParams(rangeIndex))
                    {
                        currentIndex = j + 1;
                        break;
                    }
                }
                // Index 0 means the empty slot is chosen, which also suppresses the numbered entry
                // below.
                var isEmptyIndex = currentIndex <= 0;
                if (range.Range.Length > 1)
                {
                    // The callback captures groups and currentIndex as they were when the menu was
                    // built; UpdateCompoundObstacleIndex needs both to handle wrapping past the
                    // empty slot.
                    entries.Add(ParameterUtils.CreateEntry(ParameterNodeType.String,
                                                           range.GetLocalisedEditorParameterName(range.EditorParameterName),
                                                           currentIndex,
                                                           groupNames.ToArray(),
                                                           ParameterWrapMode.Wrap,
                                                           (i) => UpdateCompoundObstacleIndex(obj, i, groups, currentIndex, range, rangeIndex),
                                                           numberFormat: "G"));
                }

                if (range.IsNumbered && !isEmptyIndex)
                {
                    // currentIndex - 1 undoes the +1 offset of the empty slot, giving back the
                    // position in the available groups.
                    var groupIndex = csg.GetAvailableGroupIndexes(range)[currentIndex - 1];

                    // The number entry opens on the stored NumberOfObstaclesIndex and lists the
                    // group's numbers as text.
                    var numbers = csg.GetGroupNumbers(rangeIndex, groupIndex);
                    string[] numberStrings = new string[numbers.Length];
                    for (int n = 0; n < numbers.Length; ++n)
                    {
                        numberStrings[n] = numbers[n].ToString();
                    }

                    entries.Add(ParameterUtils.CreateEntry(ParameterNodeType.String,
                                                           range.GetLocalisedEditorNumberName(range.EditorNumberName),
                                                           csg.RangeParams[rangeIndex].NumberOfObstaclesIndex,
                                                           numberStrings,
                                                           ParameterWrapMode.Wrap,
                                                           (i) => UpdateNumber(obj, i, rangeIndex),
                                                           numberFormat: "G"));
                }
            }
        }

        return entries.ToArray();
    }

    /// <summary>
    /// Stores the chosen number index in the range's params, reloads the group from its params,
    /// then tells the editor that the selected object changed. The menu is not rebuilt here.
    /// </summary>
    public static void UpdateNumber(LevelEditorPlaceableObject obj, int index, int rangeIndex)
    {
        CompoundSimpleGroup csg = obj.GetComponent<CompoundSimpleGroup>();
        csg.RangeParams[rangeIndex].NumberOfObstaclesIndex = index;
        csg.ReloadFromParams();

        LevelEditorManager.Instance.OnSelectedObjectUpdated();
    }

    /// <summary>
    /// Targets whatever ParameterUtils.SelectedObject is at call time.
    /// </summary>
    public static void UpdatePattern(int index)
    {
        UpdatePattern(ParameterUtils.SelectedObject, index);
    }

    /// <summary>
    /// Fetches the allowed pattern list afresh, so index must be valid for the object's current
    /// list.
    /// </summary>
    public static void UpdatePattern(LevelEditorPlaceableObject obj, int index)
    {
        List<LevelEditorParametersManager.TexturePattern> allowedPatterns = LevelEditorParametersManager.Instance.GetAllowedObjectTextures(obj);
        UpdatePattern(obj, index, allowedPatterns);
    }

    /// <summary>
    /// Does nothing unless both the renderer and the swap data exist. The texture goes through the
    /// swap data, and the index is stored there as well.
    /// </summary>
    public static void UpdatePattern(LevelEditorPlaceableObject obj, int index, List<LevelEditorParametersManager.TexturePattern> allowedPatterns)
    {
        if (obj.Objects[0].TryGetComponent<MeshRenderer>(out MeshRenderer renderer) &&
            obj.TryGetComponent<LevelEditorTextureSwapData>(out LevelEditorTextureSwapData textureSwapData))
        {
            // An out-of-range index throws from the list indexer before ParameterTextureIndex is
            // changed.
            textureSwapData.ApplyNewTexture(renderer, 0, allowedPatterns[index].texture);
            textureSwapData.ParameterTextureIndex = index;
        }
    }

    /// <summary>
    /// Targets whatever ParameterUtils.SelectedObject is at call time.
    /// </summary>
    public static void ToggleOnOff(bool on)
    {
        ToggleOnOff(ParameterUtils.SelectedObject, on);
    }

    /// <summary>
    /// Sends the state to every IParameterOnOffResponder under the object, then sets the start
    /// state of each cached active object.
    /// </summary>
    public static void ToggleOnOff(LevelEditorPlaceableObject obj, bool on)
    {
        IParameterOnOffResponder[] onOffResponders = obj.GetComponentsInChildren<IParameterOnOffResponder>();
        foreach (IParameterOnOffResponder response in onOffResponders)
        {
            response.SetOnOff(on);
        }

        // The cache is refreshed before it is read, so the loop below works on the object's active
        // objects as they are now.
        obj.CacheActiveObjects();

        foreach(var activeObj in obj.AllActiveObjects)
        {
            activeObj.SetStartActive(on);
        }
    }

    /// <summary>
    /// Turns a menu index into a stored ObstacleIndex: 0 for the empty slot, otherwise the chosen
    /// available group index plus one.
    /// </summary>
    public static void UpdateCompoundObstacleIndex(LevelEditorPlaceableObject obj, int index, int[] groups, int currentIndex, CompoundObjectGroupRange range, int rangeIndex)
    {
        // Landing on the empty slot of a range that hides it skips past it. Coming from the first
        // group jumps to the last group; coming from anywhere else goes to the first. Example:
        // with groups [4, 7, 9], index 0 from currentIndex 1 becomes 3, and from currentIndex 3 it
        // becomes 1.
        if (index == 0 && !range.ShowEmptyName && groups.Length > 0)
            if (currentIndex == 1)
                index = groups.Length;
            else
                index = 1;

        CompoundSimpleGroup csg = obj.GetComponent<CompoundSimpleGroup>();
        // Example: index 2 with groups [4, 7, 9] stores 8. Stored group values are offset by one
        // so that 0 can mean none.
        csg.RangeParams[rangeIndex].ObstacleIndex = index == 0 ? 0 : groups[index - 1] + 1;
        csg.ReloadFromParams();
        // The menu is rebuilt because the chosen group decides whether the number entry appears
        // and what numbers it lists.
        ParameterUtils.RebuildParametersMenu();

        LevelEditorManager.Instance.OnSelectedObjectUpdated();
    }

    /// <summary>
    /// Joins the entries of every CompoundAggregateBehaviour on the object, in component order.
    /// </summary>
    private LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateAggregateBehaviours(LevelEditorPlaceableObject obj)
    {
        var entries = new List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry>();

        CompoundAggregateBehaviour[] CABs = obj.GetComponents<CompoundAggregateBehaviour>();
        foreach (var cab in CABs)
        {
            entries.AddRange(cab.CreateParameterEntries());
        }

        return entries.ToArray();
    }
}
