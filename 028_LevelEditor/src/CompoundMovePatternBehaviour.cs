/*
 * Enum aggregate for CompoundMovePattern. It turns the chosen pattern into per-grouping phase
 * offsets and rotator setups across the compound range that matches AffectedRange. Groupings are
 * sorted by child index and given a running index, which advances only for groupings that have a
 * rotator or a move-pattern responder. The pattern and the invert-direction flag are then stored
 * in AggregateSettings, the flag under the same ID as its menu label. Restore and Read load the
 * flag before the base class loads the pattern.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

[RequireComponent(typeof(CompoundSimpleGroup))]
public class CompoundMovePatternBehaviour : CompoundEnumAggregateBehaviour<CompoundMovePattern>
{
    /// <summary>
    /// WaveOffset is the rotation step passed to rotators with each grouping's index. SectionOffset
    /// is the per-index phase step for move-pattern responders, limited to 0 to 1 in the inspector.
    /// </summary>
    public float WaveOffset = 22.5f;
    [Range(0f, 1f)]
    public float SectionOffset = 0f;
    public CompoundObjectGroupRange AffectedRange;

    [SerializeField]
    private string _parameterName = "MovePattern";

    private bool _invertedDirection = false;

    public bool ShowInvertDirection => _showInvertDirection;

    [SerializeField]
    public bool _showInvertDirection = true;

    public string InvertDirectionEditorNameID => "wle_param_66";

    public bool IsInvertedDirection
    {
        get { return _invertedDirection; }
        set
        {
            _invertedDirection = value;

            // RefreshSettings writes the same key again after refreshing the groupings.
            _compound.AggregateSettings[InvertDirectionEditorNameID] = _invertedDirection;
            RefreshSettings();
        }
    }

    public override void RefreshSettings()
    {
        if (_compound.IsNotNull())
        {
            // Every range equal to AffectedRange is refreshed, each with its own range index.
            for (int i = 0; i < _compound.Ranges.Length; ++i)
            {
                if (_compound.Ranges[i] == AffectedRange)
                {
                    RefreshObjectsOfRange(AffectedRange, i);
                }
            }
        }

        base.RefreshSettings();

        if (_compound.IsNotNull())
        {
            _compound.AggregateSettings[InvertDirectionEditorNameID] = _invertedDirection;
        }
    }

    public override string GetSettingParameterName()
    {
        return _parameterName;
    }

    private void RefreshObjectsOfRange(CompoundObjectGroupRange AffectedRange, int rangeIndex)
    {
        CompoundObjectGrouping[] groupers = _compound.GetObjectGroupingsForParams(rangeIndex);
        if (groupers == null || groupers.Length == 0)
        {
            return;
        }

        List<CompoundObjectGrouping> sortedGroups = new List<CompoundObjectGrouping>(groupers);
        // Sorting by child index makes the wave and alternating steps follow sibling order.
        sortedGroups.Sort(CompoundObjectGrouping.CompareByChildIndex);

        for (int i = 0, iDist = 0; i < sortedGroups.Count; ++i)
        {
            // Groupings with neither responder do not use up an index, so the steps stay
            // contiguous across groupings that move.
            if (RefreshMovePattern(sortedGroups[i], iDist))
            {
                ++iDist;
            }
        }
    }

    private bool RefreshMovePattern(CompoundObjectGrouping obj, int index)
    {
        /* Handle rotators if they exist*/
        bool hasRotator = RefreshRotatorMovePattern(obj, index);

        /* Handle move pattern if it exists */
        ICompoundMovePatternResponder pattern = obj.GetComponentInChildren<ICompoundMovePatternResponder>();
        if (pattern.IsNotNull())
        {
            bool useRandomOffset = false;
            float finalOffset = 0f;

            switch (Setting)
            {
                case CompoundMovePattern.Random:
                    useRandomOffset = true;
                    break;

                case CompoundMovePattern.Synchronized:
                    // Inverting a synchronized pattern shifts every grouping by half a cycle.
                    finalOffset = _invertedDirection ? 0.5f : 0f;
                    break;

                case CompoundMovePattern.Wave:
                    // With SectionOffset 0.25 and index 2, the offset is 0.5. Inverted, it is 1 -
                    // 3 * 0.25 = 0.25, so the order runs backwards.
                    finalOffset = _invertedDirection ? 1 - (index + 1) * SectionOffset : index * SectionOffset;
                    break;

                case CompoundMovePattern.Alternating:
                    // Not inverted, even indexes get 0 and odd indexes 0.5; inverting swaps them.
                    finalOffset = (index % 2) == (_invertedDirection ? 1 : 0) ? 0f : 0.5f;
                    break;
            }

            // For Random the offset stays 0 and only the random flag is set.
            pattern.SetMoveOffset(finalOffset, useRandomOffset);
            return true;
        }

        return hasRotator;
    }

    private bool RefreshRotatorMovePattern(CompoundObjectGrouping obj, int index)
    {
        ICompoundMovePatternRotator rotator = obj.GetComponentInChildren<ICompoundMovePatternRotator>();
        if (rotator.IsNull())
        {
            return false;
        }

        // Defaults are applied first: the current direction, the offset at index 0, and no
        // randomness. The switch then overrides them per pattern, so Synchronized keeps the
        // defaults.
        rotator.SetInvertedRotation(_invertedDirection);
        rotator.SetRotationOffset(WaveOffset, 0);
        rotator.SetRandomSetup(false);

        switch (Setting)
        {
            case CompoundMovePattern.Random:
                rotator.SetRandomSetup(true);
                break;

            case CompoundMovePattern.Synchronized:
                break;

            case CompoundMovePattern.Wave:
                rotator.SetRotationOffset(WaveOffset, index);
                rotator.SetInvertedRotation(_invertedDirection);
                break;

            case CompoundMovePattern.Alternating:
                // Not inverted, even indexes get inverted rotation; with the flag set, odd indexes
                // do.
                rotator.SetInvertedRotation((index % 2) == (_invertedDirection ? 1 : 0));
                break;
        }

        return true;
    }

    /// <summary>
    /// Gives a rotator a random angle from 0 to 360 and a random direction from the supplied
    /// generator.
    /// </summary>
    public static void SetRandomSetup(ICompoundMovePatternRotator rotator, FGRandom randomGenerator)
    {
        rotator.SetRotationOffset(RandomDegreesRotation(randomGenerator));
        rotator.SetInvertedRotation(RandomInvertDirection(randomGenerator));
    }

    private static float RandomDegreesRotation(FGRandom random)
    {
        return random.Range(0f, 360f);
    }

    private static bool RandomInvertDirection(FGRandom random)
    {
        // An even result from Range(1, 10) means inverted direction.
        return random.Range(1, 10) % 2 == 0;
    }

    public override string GetNameForValue(CompoundMovePattern value)
    {
        switch(value) {
            case CompoundMovePattern.Random:
                return "wle_param_08";
            case CompoundMovePattern.Synchronized:
                return "wle_param_65";
            case CompoundMovePattern.Wave:
                return "wle_param_64";
            case CompoundMovePattern.Alternating:
                return "wle_param_58";
            default:
                // Any value outside the four handled cases gets the label "None".
                return "None";
        }
    }

    public override void RestoreFromParameters()
    {
        // This is required as the ExpectedReloads causes
        // The awake callback to not always be called right after
        // Instantiation, so call this manually for now.
        if(_compound == null)
        {
            _compound = GetComponent<CompoundSimpleGroup>();
        }

        // Once started, a missing flag is logged and reset to false. Before start, the flag
        // defaults to false. Otherwise the stored bool is read back.
        if (_hasStarted && !_compound.AggregateSettings.ContainsKey(InvertDirectionEditorNameID))
        {
            GDbg.DebugLogError("Unable to restore CompoundMovePatternBehaviour" + this);
            _invertedDirection = false;
        }
        else if (!_hasStarted) // aggro settings not set, so initialise here.
        {
            _invertedDirection = false;
        }
        else
        {
            _invertedDirection = (bool)_compound.AggregateSettings[InvertDirectionEditorNameID];
        }

        // The base class then restores the pattern, and its RefreshSettings uses the direction
        // just loaded.
        base.RestoreFromParameters();
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        if (_compound == null)
        {
            _compound = GetComponent<CompoundSimpleGroup>();
        }

        bool? invertedDirection = schema.GetParameterByKey<bool?>(InvertDirectionEditorNameID);
        // If the flag is missing, it is set to false and base.Read is skipped, so the pattern is
        // not loaded from the schema.
        if (!invertedDirection.HasValue)
        {
            GDbg.DebugLogWarning($"Unable to load CompoundMovePatternBehaviour's InvertDirection for {this}");
            IsInvertedDirection = false;
        }
        else
        {
            IsInvertedDirection = invertedDirection.Value;
            base.Read(schema);
        }
    }

    protected override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] GetSpecializedParameterEntries()
    {

        // No entries are offered while the first range's obstacle index is zero.
        if (_compound.RangeParams[0].ObstacleIndex == 0)
        {
            return null;
        }

        List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry> parameters = new List<LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry>();

        // Both entries call PreviewParameters when previewed, so the pattern change shows across
        // all child responders.
        parameters.Add(
            ParameterUtils.CreateStringEntry(
                GetEditorSettingNameID,
                GetSettingIndex(),
                GetSettingNames(),
                ParameterWrapMode.Wrap,
                SetSettingByIndex,
                PreviewParameters));

        // The invert-direction entry appears only when the serialized flag allows it.
        if(ShowInvertDirection)
        {
            parameters.Add(
                ParameterUtils.CreateBoolEntry(
                    InvertDirectionEditorNameID,
                    IsInvertedDirection,
                    ParameterWrapMode.Wrap,
                    (bool val) => { IsInvertedDirection = val; }, PreviewParameters));
        }

        return parameters.ToArray();
    }
}
