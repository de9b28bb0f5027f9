/*
 * Offers the editor a choice of spawn patterns for a compound spawner and keeps the spawner, the
 * parameter menu and saved level data in step with that choice. The chosen pattern is tracked both
 * as an object and as its index in _patternList. The index is what Read and Write store. Every
 * change ends in UpdateSpawnerShape, which pushes the pattern to the spawner. The pattern's own
 * settings are added to the menu, and saved, after the shape index.
 */
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorCompoundPatternParameters : LevelEditorPlaceableParameterHandler
{
    #region PatternType

    [Serializable]
    public struct PatternType
    {
        public string PatternName;
        public LevelEditorCompoundPattern Pattern;

        public string LocalisedEditorName { get { return LevelEditorStringIDUtils.GetAmmoType(PatternName); } }
    }

    #endregion

    [SerializeField]
    private List<PatternType> _patternList = new List<PatternType>();

    private LevelEditorCompoundPattern _currentPattern = null;
    /// <summary>
    /// Index of the current pattern in _patternList; this is the value saved as the shape.
    /// </summary>
    private int _currentId = 0;

    [SerializeField]
    private LevelEditorCompoundObjectPatternSpawn _spawner = null;

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry> parameterEntries = new List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry>();

        if (Helpers.IsNotNull(_spawner) && Helpers.IsNotNull(_patternList))
        {
            // A shape selector is shown only when there is more than one pattern to choose from.
            if (_patternList.Count > 1)
            {
                string[] names = new string[_patternList.Count];
                for (int i = 0; i < _patternList.Count; ++i)
                {
                    names[i] = _patternList[i].LocalisedEditorName;
                    // Recomputes the index from the pattern object so the selector opens on the
                    // pattern in use; with duplicate entries, the last match wins.
                    if (_currentPattern == _patternList[i].Pattern)
                        _currentId = i;
                }

                parameterEntries.Add(ParameterUtils.CreateStringEntry("wle_shape", _currentId, names, ParameterWrapMode.Wrap, OnChangedIndex));
            }

            if (_currentPattern != null)
            {
                // The active pattern appends its own entries, and edits to them send the pattern
                // to the spawner again.
                _currentPattern.CreateParameters(ref parameterEntries, UpdateSpawnerShape);
            }
        }

        return parameterEntries.ToArray();
    }

    public void OnChangedIndex(int index)
    {
        _currentId = index;
        _currentPattern = _patternList[index].Pattern;
        UpdateSpawnerShape();

        // The menu is rebuilt because patterns contribute different pattern-specific entries.
        ParameterUtils.RebuildParametersMenu();

        if (Helpers.IsNotNull(LevelEditorManager.Instance))
        {
            LevelEditorManager.Instance.Camera.Controller.SetFocusPosition(gameObject.transform.position, LevelEditorManager.Instance.ReticleLerpTime);
        }
    }

    private void UpdateSpawnerShape()
    {
        // Falls back to the first pattern when none is chosen, so _patternList must hold at least
        // one entry.
        if (Helpers.IsNull(_currentPattern))
        {
            _currentPattern = _patternList[0].Pattern;
        }

        if (Helpers.IsNotNull(_spawner))
        {
            _spawner.UpdateSpawnPattern(_currentPattern);
        }
    }

    private void Start()
    {
        if (Helpers.IsNotNull(_spawner))
        {
            UpdateSpawnerShape();
        }
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        // Levels saved without a shape keep whatever pattern is already set.
        if (schema.CompoundPatternShape.HasValue == false)
        {
            return;
        }

        _currentId = schema.CompoundPatternShape.Value;
        // The saved index is used directly to pick from _patternList.
        _currentPattern = _patternList[_currentId].Pattern;

        if (Helpers.IsNotNull(_currentPattern))
        {
            _currentPattern.Read(schema);
        }

        UpdateSpawnerShape();
    }

    public override void Write(UGCObjectDataSchema schema)
    {
        schema.CompoundPatternShape = _currentId;

        if (Helpers.IsNotNull(_currentPattern))
        {
            _currentPattern.Write(schema);
        }
    }

    public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
    {
    }

    public int __GetNumPatterns() => _patternList.Count;
}
