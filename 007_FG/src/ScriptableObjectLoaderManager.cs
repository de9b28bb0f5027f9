using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Holds the shared configuration assets (assigned in the scene) and hands them out by type.
/// </summary>
public class ScriptableObjectLoaderManager : Singleton<ScriptableObjectLoaderManager>
{
    [SerializeField] private List<ScriptableObject> _scriptableObjects = new List<ScriptableObject>();

    /// <summary>
    /// The first held asset of type T, or null when none is held.
    /// </summary>
    public T GetScriptableObject<T>() where T : ScriptableObject
    {
        foreach (var scriptableObject in _scriptableObjects)
        {
            if (scriptableObject is T match)
            {
                return match;
            }
        }
        return null;
    }
}
