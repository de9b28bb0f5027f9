/*
 * Base for compound spawn patterns. Subclasses turn a requested count into local positions, add
 * their own settings to the editor parameter menu, and copy those settings to and from
 * UGCObjectDataSchema.
 */
using FG.Common.LevelEditor.Serialization;
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class LevelEditorCompoundPattern : ScriptableObject
{
    [Header("Pattern Settings")]
    [SerializeField] protected Vector2 _spaceBetweenItems = new Vector2(8f, 8f);
    public bool AlwaysCompletePattern { get => _alwaysCompletePattern; }

    [SerializeField] [Tooltip("Should we spawn in extra items to fill all returned positions")] protected bool _alwaysCompletePattern = true;

    /// <summary>
    /// Implementations shown may return more positions than totalToSpawn so that rings or rows are
    /// complete.
    /// </summary>
    public abstract List<Vector3> CalculateLocalPositions(int totalToSpawn);

    public abstract void CreateParameters(ref List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry> entries, Action rebuildPatternCallback);

    public abstract void Read(UGCObjectDataSchema objectData);

    public abstract void Write(UGCObjectDataSchema objectData);
}
