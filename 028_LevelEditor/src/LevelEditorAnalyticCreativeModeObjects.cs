/*
 * Groups the placed level objects by the Guid of their ObjectDataOwner and turns each group into a
 * nested dictionary for analytics. Create walks LevelIO.PlaceableObjects once, making one
 * CreativeModeObject per Guid and appending every placed object to it. ToDictionaryArray then
 * calls each group's ToDictionary, which reads the parameter handlers on every instance and counts
 * how many instances chose each parameter value. The result is an array of dictionaries rather
 * than a list of structs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static FG.Common.CatapultAnalyticsService;
using UnityEngine;

[System.Serializable]
public class CreativeModeObject
{
    public Guid ObjectID { get; private set; }
    public string ObjectName { get; private set; }
    public LevelEditorPlaceableObject.Category Category { get; private set; }
    /// <summary>
    /// Every placed object in this group; its length is reported as "count".
    /// </summary>
    private List<LevelEditorPlaceableObject> _instances;
    
    /// <summary>
    /// Copies id, category and name from obj's ObjectDataOwner but does not record obj as an
    /// instance, so the caller must also pass it to AddInstance or the count comes out one short.
    /// </summary>
    public CreativeModeObject(LevelEditorPlaceableObject obj)
    {
        _instances = new List<LevelEditorPlaceableObject>();
        ObjectID = obj.ObjectDataOwner.Guid;
        Category = obj.ObjectDataOwner.Category;
        ObjectName = obj.ObjectDataOwner.ObjectNameKey;
    }

    public void AddInstance(LevelEditorPlaceableObject obj)
    {
        _instances.Add(obj);
    }

    /// <summary>
    /// Builds paramDict as parameter name to (value key to number of instances). For example, three
    /// instances where two chose red and one chose blue give {"#FF0000": 2, "#0000FF": 1} under
    /// that parameter's name.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> paramDict = new Dictionary<string, object>();
        foreach (var instance in _instances)
        {
            LevelEditorPlaceableParameterHandler[] paramHandlers = instance.GetComponents<LevelEditorPlaceableParameterHandler>();
            // Instances with no parameter handlers add to the count but not to the parameter
            // tallies.
            if(paramHandlers.IsNullOrEmpty())
                continue;
        
            foreach (LevelEditorPlaceableParameterHandler handler in paramHandlers)
            {
                LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] paramEntries = handler.CreateParameterEntries(instance);
                if (paramEntries == null)
                    continue;

                foreach (var param in paramEntries)
                {
                    int count = param.NodeData.SelectionItems.Count;
                    int index = param.NodeData.SelectedIndex;
                    // Entries whose selected index is negative or past the end of SelectionItems
                    // have no value to count and are skipped.
                    if (index < 0 || index >= count)
                        continue;

                    string paramName = param.NodeData.ParamName;
                    Dictionary<string, object> paramValueDict = null;

                    if (paramDict.TryGetValue(paramName, out object innerDictObj))
                    {
                        paramValueDict = innerDictObj as Dictionary<string, object>;
                    }

                    // Creates the inner counter dictionary the first time a parameter name is seen
                    // on any instance.
                    if (paramValueDict == null)
                    {
                        paramValueDict = new Dictionary<string, object>();
                        paramDict.Add(paramName, paramValueDict);
                    }
                
                    object selectedItem = param.NodeData.SelectionItems[index];
                    string key = null;
                    
                    switch (param.NodeType)
                    {
                        case ParameterNodeType.String:
                            key = (string)selectedItem;
                            break;
                        case ParameterNodeType.Bool:
                            key = selectedItem.ToString();
                            break;
                        case ParameterNodeType.Bitmap:
                            // A selection that is not a Sprite leaves key null and is skipped
                            // below.
                            if (selectedItem is Sprite sprite)
                                key = sprite.name;
                            break;
                        case ParameterNodeType.Color:
                            // Casts to Color, then converts to Color32 to get 0-255 channels.
                            // Alpha is dropped, so (255,128,0) becomes "#FF8000".
                            var selectedColor = (UnityEngine.Color32)(Color)selectedItem;
                            key = $"#{selectedColor.r:X2}{selectedColor.g:X2}{selectedColor.b:X2}";
                            break;
                        default:
                            key = selectedItem.ToString();
                            break;
                    }

                    if (key == null)
                        continue;
                
                    // Counts are stored as boxed ints, so the stored object is unboxed,
                    // incremented and written back.
                    if (paramValueDict.TryGetValue(key, out object currentCountObj))
                    {
                        int currentCount = (int)currentCountObj;
                        paramValueDict[key] = currentCount + 1;
                    }
                    else
                    {
                        paramValueDict.Add(key, 1);
                    }
                }
            }
        }

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("objectId", ObjectID);
        dict.Add("objectName", ObjectName);
        dict.Add("category", Category);
        dict.Add("count", _instances.Count);
        dict.Add("parameters", paramDict);
        return dict;
    }
}

[System.Serializable]
public struct LevelEditorAnalyticCreativeModeObjects
{
    public List<CreativeModeObject> CreativeModeObjects { get; private set; }

    public static LevelEditorAnalyticCreativeModeObjects Create()
    {
        // Keyed by Guid so placed copies of the same object type share one entry.
        Dictionary<Guid, CreativeModeObject> objectDict = new Dictionary<Guid, CreativeModeObject>();
        // Iterate through each level object placed in the scene
        foreach(var obj in LevelIO.PlaceableObjects)
        {
            // Add instance data for existing placeable objects
            if (objectDict.TryGetValue(obj.ObjectDataOwner.Guid, out CreativeModeObject creativeModeObject))
            {
                creativeModeObject.AddInstance(obj);
            }
            else // Otherwise add a new entry
            {
                // The first object of a new Guid is both the metadata source and the first
                // instance.
                var newObject = new CreativeModeObject(obj);
                newObject.AddInstance(obj);
                objectDict.Add(obj.ObjectDataOwner.Guid, newObject);
            }
        }
        return new()
        {
            CreativeModeObjects = objectDict.Values.ToList(),
        };
    }

    public Dictionary<string, object>[] ToDictionaryArray()
    {
        // 9/27/2022: Catapult ObjectParserFS DOES NOT support arrays of Structs.
        // Thus, Dictionary<string, object>[] must be used instead of List<CreativeModeObject>
        // Also, instancing variables is impossible to recursively parse these structs. Only one of them can be used at a time.
        Dictionary<string, object>[] dictArray = new Dictionary<string, object>[CreativeModeObjects.Count];
        // Builds one dictionary per group, in the same order as CreativeModeObjects.
        for (int i = 0, count = dictArray.Length; i < count; ++i)
        {
            dictArray[i] = CreativeModeObjects[i].ToDictionary();
        }
        return dictArray;
    }
}
