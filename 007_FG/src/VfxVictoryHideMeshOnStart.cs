/*
 * In Awake, looks up each listed name with GameObject.Find and deactivates the object found. Names
 * that match nothing are logged. GameObject.Find only finds active objects.
 */
using FG.Common;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

public class VfxVictoryHideMeshOnStart : FGBehaviour
{
    /// <summary>
    /// Holds only the most recent lookup.
    /// </summary>
    GameObject _objectToHide;

    [SerializeField] List<string> _stringOfObjectToHide;

    void Awake()
    {
        if (_stringOfObjectToHide != null)
        {
            for (int i = 0; i < _stringOfObjectToHide.Count; i++)
            {
                _objectToHide = GameObject.Find(_stringOfObjectToHide[i]);
        if (_objectToHide == null)
        {
            GDbg.DebugLog($"[VfxVictoryHideMeshOnStart] String Object reference \"{_stringOfObjectToHide[i]}\" on {name} is null");
                }
        else
            _objectToHide.SetActive(false);
        }
        }
        else GDbg.DebugLog($"[VfxVictoryHideMeshOnStart] Game Object reference on {name} is null");
    }
}
