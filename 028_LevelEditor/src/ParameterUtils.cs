using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using Albenia.Framework;
using BrisaRa;
using UnityEngine;
using MIVAREX.Utility;
using ScriptableObjects;

using Object = UnityEngine.Object;

/// <summary>
/// Utility to quickly set up simple Parameter Sets over arrays or casting boolean to int.<br/><br/>
/// Use this utility to greatly simplify your Parameter sets: if it needs to be a part of the Parameters, but does not do
/// much else, this should be enough to set it up. Preferably, build these Parameters and add them in for simpler Parameter
/// sets only. If Inject/Remove becomes too complex, additional cust code should be written instead of using extra Utility functions
/// - write extra Utility functions for custom behaviour!
/// </summary>
public static class ParameterUtils
{
    public static LevelEditorPlaceableObject SelectedObject => LevelEditorManager.Instance.UI.SelectedParamObject;
    
    /// <summary>
    /// Set up a parameter node as a toggle
    /// </summary>
    /// <param name="paramName">The name of the parameter to be displayed in the Parameters Menu</param>
    /// <param name="isOn">Whether the parameters toggle is on</param>
    /// <param name="wrapMode">Wrap mode for the toggles</param>
    /// <param name="boolCallback">Callback function for modifying a variable to reflect a change in the toggle</param>
    /// <param name="onSelected">Optional callback function for when this parameter is selected in the menu, if something special is needed</param>
    /// <param name="hasDifferingCost">Whether or not this parameter has a differing cost</param>
    /// <param name="canAccelerate">Whether or not changes via inputs can be long held to increase in amount (only for certain parameters)</param>
    /// <param name="accelerateMultiplier">Multiplier to the acceleration amount</param>
    /// <param name="updateFunc">A function that will update the visual of the parameter (optional, only for things like bitmaps and colours that change the visual mesh)</param>
    /// <returns>Returns an entry for the parameters, to be used in LevelEditorPlaceableObject, for which
    /// there is no extra constructor. This lets us avoid messing with how these parameters are set
    /// up in the first place.</returns>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry CreateBoolEntry(
        string paramName, 
        bool isOn, 
        ParameterWrapMode wrapMode, 
        Action<bool> boolCallback, 
        ParameterSelected onSelected = null,
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f,
        Func<GameObject, object> updateFunc = null)
    {
        // The menu index is 0 for false and 1 for true, matching the two-item list; any non-zero
        // index reads as true.
        var changedIndex = new ParameterChangedIndex(index => { boolCallback(index != 0); });
        return CreateEntry(ParameterNodeType.Bool, paramName, isOn ? 1 : 0, new[] { false, true }, wrapMode, changedIndex, onSelected, hasDifferingCost, canAccelerate, accelerateMultiplier, updateFunc);
    }

    /// <summary>
    /// Set up a parameter node for an int. Pretty useful if you want to use an int to change the number of one or more functions,
    /// or just boolean/enum based parameters in a way that makes NO sense at all. Also supports floats with the help of a string format.
    /// </summary>
    /// <param name="paramName">The name of the parameter to be displayed in the Parameters Menu</param>
    /// <param name="value">An initial value for when the Parameter Menu is given the selected object. Make sure this is the same as the object's integer value.</param>
    /// <param name="min">Minimum allowed value</param>
    /// <param name="max">Maximum allowed value</param>
    /// <param name="step">Difference between the allowed values. Step for 2,4,6,8... would be 2.</param>
    /// <param name="wrapMode">Wrap mode for the array. Lets you decide whether the array can go from the end to the beginning again, or stop at the end.</param>
    /// <param name="callback">The function to call whenever the parameter value has changed.</param>
    /// <param name="stringFormat">Use a standard C# string format (like "{0}") to modify how the current value will be shown (like adding letters, etc.).</param>
    /// <param name="onSelected">Any optional special callbacks that should be performed when this parameter is selected in the Parameters Menu.</param>
    /// <param name="hasDifferingCost">Whether or not this parameter has a differing cost</param>
    /// <param name="canAccelerate">Whether or not this parameter can be sped up when held down</param>
    /// <param name="accelerateMultiplier">Multiplier to the acceleration amount</param>
    /// <param name="updateFunc">A function that will update the visual of the parameter (optional, only for things like bitmaps and colours that change the visual mesh)</param>
    /// <returns>Returns an entry for the parameters, to be used in LevelEditorPlaceableObject, for which
    /// there is no extra constructor. This lets us avoid messing with how these parameters are set
    /// up in the first place.</returns>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry CreateIntEntry(
        string paramName, 
        int value,
        int min,
        int max,
        int step,
        ParameterWrapMode wrapMode, 
        Action<int> callback, 
        string stringFormat = "{0}",
        ParameterSelected onSelected = null,
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f,
        Func<GameObject, object> updateFunc = null)
    {
        // If value never equals one of the generated steps, the selection falls back to index 0
        // (the min value).
        var index = 0;
        var selIndex = 0;
        var strList = new List<string>();
        // Builds one label per step from min to max inclusive; e.g. min 2, max 8, step 2 gives
        // "2","4","6","8". A step of zero or less never ends this loop.
        for (var i = min; i <= max; i += step)
        {
            strList.Add(string.Format(stringFormat, i));
            if (i == value)
            {
                index = selIndex;
            }
            selIndex++;
        }

        var changedIndex = new ParameterChangedIndex(newIndex =>
        {
            // Maps the menu index back to a value: with min 2 and step 2, index 3 gives 8. The
            // clamp keeps an out-of-range index inside min..max.
            var newVal = min + step * newIndex;
            callback(Mathf.Clamp(newVal, min, max));
        });
        return CreateEntry(ParameterNodeType.String, paramName, index, strList, wrapMode, changedIndex, onSelected, hasDifferingCost, canAccelerate, accelerateMultiplier, updateFunc);
    }
    
    /// <summary>
    /// Overload for float entries.
    /// </summary>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry CreateFloatEntry(
        string paramName, 
        float value,
        float min,
        float max,
        float step,
        ParameterWrapMode wrapMode, 
        Action<float> callback, 
        string stringFormat = "{0}",
        string numberFormat = "G",
        ParameterSelected onSelected = null,
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f,
        Func<GameObject, object> updateFunc = null)
    {
        var index = 0;
        var selIndex = 0;
        var strList = new List<string>();
        // Float steps accumulate rounding error, so the last value near max can be skipped and the
        // exact match against value can fail, leaving index 0.
        for (var i = min; i <= max; i += step)
        {
            strList.Add(string.Format(stringFormat, i.ToString(numberFormat)));
            // Exact float equality: value must be produced by the same min + k*step sums to be
            // found.
            if (i == value)
            {
                index = selIndex;
            }
            selIndex++;
        }

        var changedIndex = new ParameterChangedIndex(newIndex =>
        {
            // Recomputed as min + step*index rather than read from the loop, so it can differ
            // slightly from the displayed label.
            var newVal = min + step * newIndex;
            callback(Mathf.Clamp(newVal, min, max));
        });
        return CreateEntry(ParameterNodeType.String, paramName, index, strList, wrapMode, changedIndex, onSelected, hasDifferingCost, canAccelerate, accelerateMultiplier, updateFunc, numberFormat);
    }

    /// <summary>
    /// Set up a parameter node that uses a string array for its arrow text
    /// </summary>
    /// <param name="paramName">The name of the parameter to be displayed in the Parameters Menu</param>
    /// <param name="selectedIndex">The current index of the string</param>
    /// <param name="items">An array of all the strings a parameter can be set to</param>
    /// <param name="wrapMode">Wrap mode for the array</param>
    /// <param name="onChangedIndex">Function called when the array index is cycled (making a parameter change)</param>
    /// <param name="onSelected">Optional callback function for when this parameter is selected in the menu, if something special is needed</param>
    /// <param name="hasDifferingCost">Whether or not this parameter has a differing cost</param>
    /// <param name="canAccelerate">Whether or not this parameter can be sped up if held long enough</param>
    /// <param name="accelerateMultiplier">Multiplier to the acceleration amount</param>
    /// <param name="updateFunc">A function that will update the visual of the parameter (optional, only for things like bitmaps and colours that change the visual mesh)</param>
    /// <returns>Returns an entry for the parameters, to be used in LevelEditorPlaceableObject, for which
    /// there is no extra constructor. This lets us avoid messing with how these parameters are set
    /// up in the first place.</returns>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry CreateStringEntry(
        string paramName, 
        int selectedIndex, 
        ICollection items,
        ParameterWrapMode wrapMode, 
        ParameterChangedIndex onChangedIndex, 
        ParameterSelected onSelected = null,
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f,
        Func<GameObject, object> updateFunc = null)
    {
        return CreateEntry(ParameterNodeType.String, paramName, selectedIndex, items, wrapMode, onChangedIndex, onSelected, false, canAccelerate, accelerateMultiplier, updateFunc);
    }
    
    /// <summary>
    /// Set up a parameter node that uses a Sprite array for its arrow text
    /// </summary>
    /// <param name="paramName">The name of the parameter to be displayed in the Parameters Menu</param>
    /// <param name="selectedIndex">The current index of the sprite whose name should be displayed</param>
    /// <param name="items">An array of all the sprites an object can be set to</param>
    /// <param name="wrapMode">Wrap mode for the array</param>
    /// <param name="onChangedIndex">Function called when the array index is cycled (making a parameter change)</param>
    /// <param name="onSelected">Optional callback function for when this parameter is selected in the menu, if something special is needed</param>
    /// <param name="hasDifferingCost">Whether or not this parameter has a differing cost</param>
    /// <param name="canAccelerate">Whether or not this parameter can be sped up if held long enough</param>
    /// <param name="accelerateMultiplier">Multiplier to the acceleration amount</param>
    /// <param name="updateFunc">A function that will update the visual of the parameter (optional, only for things like bitmaps and colours that change the visual mesh)</param>
    /// <returns>Returns an entry for the parameters, to be used in LevelEditorPlaceableObject, for which
    /// there is no extra constructor. This lets us avoid messing with how these parameters are set
    /// up in the first place.</returns>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry CreateBitmapEntry(
        string paramName, 
        int selectedIndex, 
        Sprite[] items,
        ParameterWrapMode wrapMode, 
        ParameterChangedIndex onChangedIndex, 
        ParameterSelected onSelected = null, 
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f,
        Func<GameObject, object> updateFunc = null)
    {
        return CreateEntry(ParameterNodeType.Bitmap, paramName, selectedIndex, items, wrapMode, onChangedIndex, onSelected, false, canAccelerate, accelerateMultiplier, updateFunc);
    }
    
    
    
    /// <summary>
    /// Set up a parameter node that uses a colour array for its named colour text
    /// </summary>
    /// <param name="paramName">The name of the parameter to be displayed in the Parameters Menu</param>
    /// <param name="selectedIndex">The current index of the colour whose name should be displayed</param>
    /// <param name="items">An array of all the colours an object can be set to</param>
    /// <param name="wrapMode">Wrap mode for the array</param>
    /// <param name="onChangedIndex">Function called when the array index is cycled (making a parameter change)</param>
    /// <param name="onSelected">Optional callback function for when this parameter is selected in the menu, if something special is needed</param>
    /// <param name="hasDifferingCost">Whether or not this parameter has a differing cost</param>
    /// <param name="canAccelerate">Whether or not this parameter can be sped up if held for a long time</param>
    /// <param name="accelerateMultiplier">Multiplier to the acceleration amount</param>
    /// <param name="updateFunc">A function that will update the visual of the parameter (optional, only for things like bitmaps and colours that change the visual mesh)</param>
    /// <returns>Returns an entry for the parameters, to be used in LevelEditorPlaceableObject, for which
    /// there is no extra constructor. This lets us avoid messing with how these parameters are set
    /// up in the first place.</returns>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry CreateColourEntry(
        string paramName, 
        int selectedIndex, 
        Color[] items,
        ParameterWrapMode wrapMode, 
        ParameterChangedIndex onChangedIndex, 
        ParameterSelected onSelected = null,
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f,
        Func<GameObject, object> updateFunc = null)
    {
        return CreateEntry(ParameterNodeType.Color, paramName, selectedIndex, items, wrapMode, onChangedIndex, onSelected, false, false, 1, updateFunc);
    }

    /// <summary>
    /// Set up a parameter node that looks through an array of Color to find the current loaded Color
    /// </summary>
    /// <param name="paramName">The name of the parameter to be displayed in the Parameters Menu</param>
    /// <param name="currentColour">The current Color value</param>
    /// <param name="items">An array of all the colours an object can be set to</param>
    /// <param name="wrapMode">Wrap mode for the array</param>
    /// <param name="onChangedIndex">Function called when the array index is cycled (making a parameter change)</param>
    /// <param name="onSelected">Optional callback function for when this parameter is selected in the menu, if something special is needed</param>
    /// <param name="hasDifferingCost">Whether or not this parameter has a differing cost</param>
    /// <param name="canAccelerate">Whether or not this parameter can be sped up if held for a long time</param>
    /// <param name="accelerateMultiplier">Multiplier to the acceleration amount</param>
    /// <param name="updateFunc">A function that will update the visual of the parameter (optional, only for things like bitmaps and colours that change the visual mesh)</param>
    /// <returns>Returns an entry for the parameters, to be used in LevelEditorPlaceableObject, for which
    /// there is no extra constructor. This lets us avoid messing with how these parameters are set
    /// up in the first place.</returns>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry CreateColourEntry(
        string paramName,
        Color currentColour,
        Color[] items,
        ParameterWrapMode wrapMode,
        ParameterChangedIndex onChangedIndex,
        ParameterSelected onSelected = null,
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f,
        Func<GameObject, object> updateFunc = null)
    {
        // Index 0 is used when currentColour matches no entry; the first exact match wins if
        // colours repeat.
        var selectedIndex = 0;
        for (var i = 0; i < items.Length; i++)
        {
            if (currentColour != items[i])
                continue;

            selectedIndex = i;
            break;
        }
        return CreateEntry(ParameterNodeType.Color, paramName, selectedIndex, items, wrapMode, onChangedIndex,
            onSelected, false, canAccelerate, accelerateMultiplier, updateFunc, "G");
    }
    
    /// <summary>
    /// Set up a parameter node using more values that a just string list, such as bitmaps, etc. Much more adaptable for more complex
    /// situations.
    /// </summary>
    /// <param name="type">The type of entry this is</param>
    /// <param name="paramName">The name of the parameter to be displayed in the Parameters Menu</param>
    /// <param name="selectedIndex">The current index of the ICollection</param>
    /// <param name="items">An array of all the values a parameter can be set to</param>
    /// <param name="wrapMode">Wrap mode for the array</param>
    /// <param name="onChangedIndex">Function called when the array index is cycled (making a parameter change)</param>
    /// <param name="onSelected">Optional callback function for when this parameter is selected in the menu, if something special is needed</param>
    /// <param name="hasDifferingCost">Whether or not this parameter has a differing cost</param>
    /// <param name="canAccelerate">Whether or not this parameter can be sped up if held for a long time</param>
    /// <param name="accelerateMultiplier">Multiplier to the acceleration amount</param>
    /// <param name="updateFunc">A function that will update the visual of the parameter (optional, only for things like bitmaps and colours that change the visual mesh)</param>
    /// /// <param name="numberFormat">Use a standard C# float or int string format (like "F2") to modify how a given int will be displayed as a string.</param>
    /// <returns>Returns an entry for the parameters, to be used in LevelEditorPlaceableObject, for which
    /// there is no extra constructor. This lets us avoid messing with how these parameters are set
    /// up in the first place.</returns>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry CreateEntry(
        ParameterNodeType type, 
        string paramName, 
        int selectedIndex, 
        ICollection items,
        ParameterWrapMode wrapMode, 
        ParameterChangedIndex onChangedIndex, 
        ParameterSelected onSelected = null, 
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f,
        Func<GameObject, object> updateFunc = null,
        string numberFormat = "G")
    {
        // The preview runs after the caller's change handler only when an onSelected callback is
        // supplied; otherwise the handler is passed through unchanged.
        ParameterChangedIndex changedFunc = onChangedIndex;
        if (Helpers.IsNotNull(onSelected))
        {
            changedFunc = (index) =>
            {
                onChangedIndex(index);
                OnValueChangePreview();
            };
        }

        var nodeData = new ParameterNodeData
        (
            paramName, 
            selectedIndex,
            new ArrayList(items), 
            wrapMode, 
            changedFunc,
            onSelected, 
            hasDifferingCost,
            canAccelerate,
            accelerateMultiplier,
            updateFunc,
            numberFormat
        );
        var entry = new LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry(type, nodeData);
        return entry;
    }

    /// <summary>
    /// Build a ParameterMenuNodeEntry array for a single ParameterMenuNodeEntry with no need for external calling.
    /// </summary>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateSingleEntryArray(
        ParameterNodeType type, 
        string paramName, 
        int selectedIndex, 
        ICollection items,
        ParameterWrapMode wrapMode, 
        ParameterChangedIndex onChangedIndex, 
        ParameterSelected onSelected = null, 
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f,
        Func<GameObject, object> updateFunc = null)
    {
        return new[]
        {
            ParameterUtils.CreateEntry(type, paramName, selectedIndex, items, wrapMode, onChangedIndex, onSelected, hasDifferingCost, canAccelerate, accelerateMultiplier, updateFunc)
        };
    }

    /// <summary>
    /// Build a ParameterMenuNodeEntry array for a single string entry with no need for external calling.
    /// </summary>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateSingleStringEntryArray(
        string paramName, 
        int selectedIndex, 
        ICollection items,
        ParameterWrapMode wrapMode, 
        ParameterChangedIndex onChangedIndex, 
        ParameterSelected onSelected = null, 
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f)
    {
        return new[]
        {
            ParameterUtils.CreateStringEntry(paramName, selectedIndex, items, wrapMode, onChangedIndex, onSelected, hasDifferingCost, canAccelerate, accelerateMultiplier)
        };
    }
    
    /// <summary>
    /// Build a ParameterMenuNodeEntry array for a single boolean entry with no need for external calling.
    /// </summary>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateSingleBoolEntryArray(string paramName, bool isOn, ParameterWrapMode wrapMode, Action<bool> boolCallback, ParameterSelected onSelected = null, bool hasDifferingCost = false, bool canAccelerate = false, float accelerateMultiplier = 1f)
    {
        return new[]
        {
            ParameterUtils.CreateBoolEntry(paramName, isOn, wrapMode, boolCallback, onSelected, hasDifferingCost, canAccelerate, accelerateMultiplier)
        };
    }
    
    /// <summary>
    /// Build a ParameterMenuNodeEntry array for a single int entry with no need for external calling.
    /// </summary>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateSingleIntEntryArray(string paramName, int value, int min, int max, int step, ParameterWrapMode wrapMode, Action<int> callback, string stringFormat = "{0}", ParameterSelected onSelected = null, bool hasDifferingCost = false, bool canAccelerate = false, float accelerateMultiplier = 1f)
    {
        return new[]
        {
            ParameterUtils.CreateIntEntry(paramName, value, min, max, step, wrapMode, callback, stringFormat, onSelected, false, canAccelerate, accelerateMultiplier)
        };
    }
    
    /// <summary>
    /// Build a ParameterMenuNodeEntry array for a single float entry with no need for external calling.
    /// </summary>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateSingleFloatEntryArray(string paramName, float value, float min, float max, float step, ParameterWrapMode wrapMode, Action<float> callback, string stringFormat = "{0}", string numberFormat = "G", ParameterSelected onSelected = null, bool hasDifferingCost = false, bool canAccelerate = false, float accelerateMultiplier = 1f)
    {
        return new[]
        {
            ParameterUtils.CreateFloatEntry(paramName, value, min, max, step, wrapMode, callback, stringFormat, numberFormat, onSelected, false, canAccelerate, accelerateMultiplier)
        };
    }
    
    /// <summary>
    /// Build a ParameterMenuNodeEntry array for a single Sprite entry with no need for external calling.
    /// </summary>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateSingleBitmapEntryArray(string paramName, int selectedIndex, Sprite[] items, ParameterWrapMode wrapMode, ParameterChangedIndex onChangedIndex, ParameterSelected onSelected = null, bool hasDifferingCost = false, bool canAccelerate = false, float accelerateMultiplier = 1f)
    {
        return new[]
        {
            ParameterUtils.CreateBitmapEntry(paramName, selectedIndex, items, wrapMode, onChangedIndex, onSelected, hasDifferingCost, canAccelerate, accelerateMultiplier)
        };
    }
    
    /// <summary>
    /// Build a ParameterMenuNodeEntry array for a single Colour entry with no need for external calling.
    /// Uses index to control current colour.
    /// </summary>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateSingleColourEntryArray(string paramName, int selectedIndex, Color[] items, ParameterWrapMode wrapMode, ParameterChangedIndex onChangedIndex, ParameterSelected onSelected = null, bool hasDifferingCost = false, bool canAccelerate = false, float accelerateMultiplier = 1f)
    {
        return new[]
        {
            ParameterUtils.CreateColourEntry(paramName, selectedIndex, items, wrapMode, onChangedIndex, onSelected, hasDifferingCost, canAccelerate, accelerateMultiplier)
        };
    }
    
    /// <summary>
    /// Build a ParameterMenuNodeEntry array for a single Colour entry with no need for external calling.
    /// Builds from curren tColor by comparing to array.
    /// </summary>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateSingleColourEntryArray(string paramName, Color currentColor, Color[] items, ParameterWrapMode wrapMode, ParameterChangedIndex onChangedIndex, ParameterSelected onSelected = null, bool hasDifferingCost = false, bool canAccelerate = false, float accelerateMultiplier = 1f)
    {
        return new[]
        {
            ParameterUtils.CreateColourEntry(paramName, currentColor, items, wrapMode, onChangedIndex, onSelected, 
                hasDifferingCost, canAccelerate, accelerateMultiplier)
        };
    }

    /// <summary>
    /// Returns the sizes of an object's variants, IF the object has a size variant type.
    /// </summary>
    public static List<PlaceableObjectData.ObjectSize> GetObjectSizes(LevelEditorPlaceableObject obj)
    {
        // Returns null rather than an empty list for objects without the size flag; callers
        // indexing the result must check this first.
        if (!obj.ParameterTypes.HasFlag(LevelEditorParametersManager.LegacyParameterTypes.MultipleSizes))
            return null;
        
        return obj.ObjectData.Owner.GetObjectSizes();
    }

    /// <summary>
    /// Copy over ActiveObjects onto the actual selected object and call a function to update its visuals.
    /// </summary>
    private static void OnValueChangePreview()
    {
        // Assumes a selected object; after the assert, a missing selection fails on the next
        // access.
        var reticle = LevelEditorManager.Instance.GetReticleBase();
        GDbg.assert(reticle.HasSelectedObject(), "Trying to rebuild Parameters Menu without a selected object");

        // Make preview changes
        // Preview change functions will dynamically handle whether they should update the spawnedTarget or not
        reticle.SelectedObject.CacheActiveObjects();
        var allActiveObjects = reticle.SelectedObject.AllActiveObjects;
        foreach (var activeObject in allActiveObjects)
        {
            var previewResponders = activeObject.GetComponentsInChildren<IParameterPreviewResponder>();
            foreach (var responder in previewResponders)
            {
                responder.PreviewValueChanged();
            }
        }

        // Get rid of any leftover previews
        LevelEditorManager.Instance.CleanupNonPlaceableObjects();
    }

    /// <summary>
    /// Lets the LevelEditorParameterManager know that they are no longer pressing an input, and that it
    /// should exit previews.
    /// </summary>
    public static void EndParameterPreview(LevelEditorPlaceableObject target, bool force = false)
    {
        GDbg.assert(Helpers.IsNotNull(target), "Trying to rebuild Parameters Menu without a selected object");

        // The assert only reports; this return keeps a null target from being dereferenced.
        if (Helpers.IsNull(target))
        {
            return;
        }
        
        // Get rid of any leftover previews
        target.CacheActiveObjects();
        var allActiveObjects = target.AllActiveObjects;
        foreach (var activeObject in allActiveObjects)
        {
            // Bug 52464, quickly tapping (not holding) an input and then going right into Creative Tools menu "ends" the parameter preview again
            if (activeObject.PreviewingParameter || force)
            {
                var previewResponders = activeObject.GetComponentsInChildren<IParameterPreviewResponder>();
                foreach (var responder in previewResponders)
                {
                    responder.EndPreview();
                }
            }
        }

        // Get rid of any leftover previews
        LevelEditorManager.Instance.CleanupNonPlaceableObjects();
    }

    /// <summary>
    /// Rebuild the Parameters menu for the current selected object
    /// </summary>
    public static void RebuildParametersMenu()
    {
        var reticle = LevelEditorManager.Instance.GetReticleBase();
        GDbg.assert(reticle.HasSelectedObject(), "Trying to rebuild Parameters Menu without a selected object");

        LevelEditorParameterMenuViewModel.UpdateParametersScreen(reticle.SelectedObject, LevelEditorManager.Instance.UI.SelectedParametersIndex);
    }
    
    /// <summary>
    /// Updates the object size with a given index, replacing the selected object with a new one with the
    /// same position, rotation, and parameters as the old object.
    /// </summary>
    public static LevelEditorPlaceableObject UpdateObjectSize(int sizeIndex)
    {
        var reticle = LevelEditorManager.Instance.GetReticleBase();
        GDbg.assert(reticle.HasSelectedObject(), "Trying to rebuild Parameters Menu without a selected object");

        var originalObj = reticle.SelectedObject;
        return UpdateObjectSize(originalObj, sizeIndex);
    }

    /// <summary>
    /// Updates the object size with a given index, replacing the object with a new one with the
    /// same position, rotation, and parameters as the old object
    /// </summary>
    public static LevelEditorPlaceableObject UpdateObjectSize(LevelEditorPlaceableObject originalObj, int sizeIndex)
    {
        var sizes = GetObjectSizes(originalObj);
        // sizeIndex indexes the list from GetObjectSizes, so it must be in range and the object
        // must carry the size flag.
        var sizeVariant = originalObj.ObjectData.Owner.GetObjectVariant(sizes[sizeIndex]);

        return ReplaceSelectedObject(sizeVariant, originalObj);
    }
    
    public static void UpdateObjectSizeCompound(int sizeIndex)
    {
        UpdateObjectSizeCompound(SelectedObject, sizeIndex);
    }

    public static void UpdateObjectSizeCompound(LevelEditorPlaceableObject obj, int sizeIndex)
    {
        var reticle = LevelEditorManager.Instance.GetReticleBase();
        GDbg.assert(reticle.HasSelectedObject(), "Trying to rebuild Parameters Menu without a selected object");

        // The resize uses the reticle's selected object, not obj; obj is only the source of the
        // CompoundSimpleGroup parameters.
        var sizedObj = UpdateObjectSize(sizeIndex);
        
        // Copy CompoundSimpleGroup params and update
        var compReplacement = obj.GetComponent<CompoundSimpleGroup>();
        if (compReplacement != null)
        {
            var compObj = sizedObj.GetComponent<CompoundSimpleGroup>();
            // Parameters are copied from the old object onto the new one before reloading, so the
            // resized object rebuilds from the old settings.
            compObj.CopyParams(compReplacement);
            compObj.ReloadFromParams(true);
            LevelEditorManager.Instance.OnSelectedObjectUpdated();
        }
        
        RebuildParametersMenu();
    }
    
    /// <summary>
    /// Attempt to load PlaceableObject at the same position and with the same location as the current selected object
    /// instance, destroy the selected object instance, and replace it with the revived object.
    ///
    /// Why? We need to change the object size, which requires a different object.
    /// </summary>
    /// <param name="obj"></param>
    public static void ReplaceSelectedObject(PlaceableVariant_Base obj)
    {
        var reticle = LevelEditorManager.Instance.GetReticleBase();
        GDbg.assert(reticle.HasSelectedObject(), "Trying to rebuild Parameters Menu without a selected object");
        var selectedObj = reticle.SelectedObject;
        
        ReplaceSelectedObject(obj, selectedObj);
    }
    
    /// <summary>
    /// Replaces selected object similar to the above function, but takes in another object to use as reference rather
    /// than the selected object
    /// </summary>
    public static LevelEditorPlaceableObject ReplaceSelectedObject(PlaceableVariant_Base obj, LevelEditorPlaceableObject selectedObj)
    {
        var lem = LevelEditorManager.Instance;

        // Attempt to find a pooled instance of this object
        var revivedObject = lem.ReviveObjectFromRecord(obj.Guid);
        GameObject newObjGO = null;

        // No pooled object, spawn a new one
        if (Helpers.IsNull(revivedObject))
        {
            // New instances spawn at the original rotation and then receive the current angles
            // through the rotation handler.
            newObjGO = Object.Instantiate(
                obj.Prefab,
                selectedObj.transform.position,
                Quaternion.Euler(selectedObj.RotationData.OriginalRotation));
            revivedObject = newObjGO.GetComponent<LevelEditorPlaceableObject>();
            // Pooled objects should already be rotated to original rotation
            PlaceableObjectRotationHandler.SetRotation(
                revivedObject.RotationData,
                selectedObj.transform.eulerAngles);
        }
        else
        {
            newObjGO = revivedObject.gameObject;
            // A revived object keeps its own rotation and only takes the old position.
            revivedObject.transform.position = selectedObj.transform.position;
        }
        
        // Hard cast: this throws if the current state is not the reticle state.
        var reticle = (LevelEditorStateReticle)LevelEditorManager.Instance.CurrentState;

        // Copy Previous data
        revivedObject.CopyPreviousData(selectedObj);
        var paramHandlers = newObjGO.GetComponents<LevelEditorPlaceableParameterHandler>();
        foreach (var param in paramHandlers)
        {
            // Copy all ActiveObjects from selectedObj to this param handler
            param.CopyActiveParameters(selectedObj);
        }

        var wsUIMan = LevelEditorWorldSpaceUIManager.Instance;
        if (Helpers.IsNotNull(wsUIMan))
        {
            wsUIMan.TransferWSUIToNewObject(selectedObj, revivedObject);
        }

        // Deactivate the selected object
        lem.DisableObject(selectedObj, false, false);
        lem.ObjectChange(selectedObj, LevelEditor.ChangeType.Unset, LevelEditor.RecordType.Unset);
        
        // Activate the revived object
        lem.RegisterObject(revivedObject);
        // cacheActiveObjects is false because the active parameters were already copied onto the
        // new object above.
        reticle.SetSelectedObject(revivedObject,
            setSelSubMode: true, newlyCreated: false);

        lem.SetHighlightedObject(revivedObject, false);
        lem.ForceRaiseSelectionChangedEvent();
        reticle.UpdateHelpers(revivedObject);

        RebuildParametersMenu();

        // Set after the menu rebuild so SelectedObject points at the replacement for the next
        // call.
        LevelEditorManager.Instance.UI.SelectedParamObject = revivedObject;
        return revivedObject;
    }
    
    public static string SizeNameFromObject(PlaceableObjectData.ObjectSize size)
    {
        return size switch
        {
            PlaceableObjectData.ObjectSize.ExtraSmall => LevelEditorParametersManager.Instance.extraSmallLabel,
            PlaceableObjectData.ObjectSize.Small => LevelEditorParametersManager.Instance.smallLabel,
            PlaceableObjectData.ObjectSize.Medium => LevelEditorParametersManager.Instance.mediumLabel,
            PlaceableObjectData.ObjectSize.Large => LevelEditorParametersManager.Instance.largeLabel,
            PlaceableObjectData.ObjectSize.ExtraLarge => LevelEditorParametersManager.Instance.extraLargeLabel,
            _ => throw new ArgumentOutOfRangeException(nameof(size), size, null)
        };
    }

    /// <summary>
    /// Previously sized objects used the "_<size>" naming convention to denote objects sizes. This
    /// function uses the given name and finds the appropriate name using the name test.
    /// </summary>
    public static string SizeNameFromObject(LevelEditorPlaceableObject placeable, string name)
    {
        // A non-empty override label always takes priority over name matching.
        if (placeable.SizeLabelOverride != "")
            return placeable.SizeLabelOverride;
        
        // Order matters: "_xsmall" must be tested before "_small" would also match it. "_xlarge"
        // comes after "_large", so names containing "_xlarge" never reach its branch.
        if (name.ToLower().Contains("_xsmall"))
        {
            return LevelEditorParametersManager.Instance.extraSmallLabel;
        }
        if (name.ToLower().Contains("_small"))
        {
            return LevelEditorParametersManager.Instance.smallLabel;
        }
        if (name.ToLower().Contains("_medium"))
        {
            return LevelEditorParametersManager.Instance.mediumLabel;
        }
        if (name.ToLower().Contains("_large"))
        {
            return LevelEditorParametersManager.Instance.largeLabel;
        }
        if (name.ToLower().Contains("_xlarge"))
        {
            return LevelEditorParametersManager.Instance.extraLargeLabel;
        }

        return "ERROR";
    }

    /// <summary>
    /// Return whether or not the Parameters menu is currently open
    /// </summary>
    /// <returns></returns>
    public static bool IsInParametersMenu()
    {
        return LevelEditorParameterMenuViewModel.IsParametersScreenOpen();
    }

    /// <summary>
    /// Returns whether or not an object's size variants have the same build cost
    /// </summary>
    public static bool SizeVariantsHaveSameCost(LevelEditorPlaceableObject obj)
    {
        // Objects that are null or have no size variants count as having equal costs.
        if (Helpers.IsNull(obj) || !obj.ParameterTypes.HasFlag(LevelEditorParametersManager.LegacyParameterTypes.MultipleSizes))
        {
            return true;
        }
        
        return VariantsHaveSameCost<PlaceableVariant_Size>(obj);
    }
    
    /// <summary>
    /// Returns whether or not a given object's variants have the same build cost
    /// </summary>
    public static bool VariantsHaveSameCost<T>(LevelEditorPlaceableObject obj) where T : PlaceableVariant_Base
    {
        if (Helpers.IsNull(obj))
        {
            return true;
        }
        
        // Check all variants of the target variant type
        var sizeVariants = obj.ObjectData.Owner.GetVariants<T>();
        return VariantsHaveSameCost(sizeVariants);
    }

    /// <summary>
    /// Returns whether or not the variants of a given variant have the same build cost
    /// </summary>
    /// <param name="obj"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static bool VariantsHaveSameCost<T>(T obj) where T : PlaceableVariant_Base
    {
        // Check all variants of the target variant type
        if (Helpers.IsNull(obj))
        {
            return true;
        }
        return VariantsHaveSameCost(obj.Owner.GetVariants<T>());
    }
    
    /// <summary>
    /// Helper function that loops through an array of variants and checks if there's a difference in costs
    /// </summary>
    /// <param name="sizeVariants"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    private static bool VariantsHaveSameCost<T>(IReadOnlyList<T> sizeVariants) where T : PlaceableVariant_Base
    {
        if (sizeVariants == null)
            return true;
                
        // The first variant with a placeable component sets the reference cost; later ones are
        // compared with it.
        var lastCost = 0;
        for (var i = 0; i < sizeVariants.Count; ++i)
        {
            var variant = sizeVariants[i];
            var variantObj = variant.Prefab.GetComponent<LevelEditorPlaceableObject>();

            // A skipped variant at index 0 leaves lastCost at 0, so the next variant is compared
            // against 0.
            if (variantObj == null)
                continue;
            
            var variantObjCost = variantObj.GetCost();
            if (i == 0)
            {
                lastCost = variantObjCost;
            }
            else if (lastCost != variantObjCost)
            {
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// Adds a button to the parameters menu.
    /// </summary>
    public static LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry CreateButtonEntry(
        string paramName, 
        ParameterWrapMode wrapMode, 
        ParameterChangedIndex onChangedIndex, 
        ParameterSelected onSelected = null, 
        bool hasDifferingCost = false,
        bool canAccelerate = false,
        float accelerateMultiplier = 1f,
        Func<GameObject, object> updateFunc = null)
    {
        // Must use a string type with at least one entry for the chevron displays to work correctly
        return ParameterUtils.CreateEntry(ParameterNodeType.Button, paramName, 0, new[] { string.Empty }, wrapMode, onChangedIndex, onSelected,
            false, canAccelerate, accelerateMultiplier, updateFunc);
    }
}
