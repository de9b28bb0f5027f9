/*
 * Lets the editor pick one of a fixed list of cooldown settings for a placed object and passes the
 * chosen cooldown to every IParameterCooldownResponder found beneath it. The stored value is an
 * index into _settings. A setting is either a fixed cooldown or marked random; for a random
 * setting, responders get the range spanned by the fixed settings, which Awake computes. Read also
 * converts older levels that saved a Short, Medium, Long or Random cooldown under the shared key,
 * mapping the value to the nearest setting.
 */
using System;
using FG.Common.LevelEditor;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;
using Albenia.Framework;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UniRx;

/// <summary>
/// This class serves as both the component for tracking cooldown parameters as well as the structure for any individual cooldown settings.
/// </summary>
[RequireComponent(typeof(LevelEditorPlaceableObject)), DisallowMultipleComponent]
public class LevelEditorCooldownParameter: LevelEditorStringStructParameter<LevelEditorCooldownParameter.ICooldownParamStruct>, ILevelEditorOnlyComponent
{
    [Serializable]
    public struct ICooldownParamStruct : IParameterStringStruct
    {
        public float Cooldown;
        public bool IsRandom;

        public string GetEditorName() { return Cooldown.ToString(); }
    }

    /// <summary>
    /// String ID shown in place of a number for random settings.
    /// </summary>
    private string RandomEditorNameID => @"wle_param_08";

    /// <summary>
    /// Passed to GetComponentsInChildren so responders on inactive children can be included.
    /// </summary>
    [SerializeField] private bool _includeDisabledResponders = false;
    private IParameterCooldownResponder[] _responders;
    /// <summary>
    /// These start inverted so that any real value replaces them; if every setting is random, they
    /// stay that way.
    /// </summary>
    private float _minRange = float.MaxValue;
    private float _maxRange = float.MinValue;

    /// <summary>
    /// Key used by older levels; a component that also uses this key cannot tell old data from new.
    /// </summary>
    private const string _legacyJsonName = "Cooldown";
    private const float _shortLegacyReplacement = 1.0f;
    private const float _mediumLegacyReplacement = 3.0f;
    private const float _longLegacyReplacement = 5.0f;
    private enum LegacyCooldownLength
    {
        Short = 0,
        Medium = 1,
        Long = 2,
        Random = 3
    }

    private void Awake()
    {
        _responders = GetComponentsInChildren<IParameterCooldownResponder>(_includeDisabledResponders);
        _minRange = float.MaxValue;
        _maxRange = float.MinValue;

        // Example: settings 1, 3, 5 and a random one give a range of 1 to 5, because the random
        // entry is skipped.
        for (int i = 0; i < _settings.Length; i++)
        {
            ICooldownParamStruct cooldownSetting = _settings[i];

            if (cooldownSetting.IsRandom)
                continue;

            _minRange = Mathf.Min(cooldownSetting.Cooldown, _minRange);
            _maxRange = Mathf.Max(cooldownSetting.Cooldown, _maxRange);
        }
    }

    protected override void OnValueChanged(ICooldownParamStruct setting)
    {
        //Parameters and responders are both IMonoBehaviars and Awake order is non-deterministic between components
        //IF responders are not set by Awake, find them and then assign cooldown
        if (_responders == null)
        {
            _responders = GetComponentsInChildren<IParameterCooldownResponder>(_includeDisabledResponders);
        }

        for (int i = 0; i < _responders.Length; i++)
        {
            IParameterCooldownResponder responder = _responders[i];

            // Random settings hand over the range of the fixed settings instead of a single value.
            if (setting.IsRandom)
            {
                responder.SetRandomCooldown(_minRange, _maxRange);
            }
            else
            {
                responder.SetCooldown(setting.Cooldown);
            }
        }
    }

    /// <summary>
    /// Returns this component from the placeable so the base class can reach the int-valued
    /// parameter.
    /// </summary>
    protected override LevelEditorGenericParameter<int> GetComponent(LevelEditorPlaceableObject placeable)
    {
        return placeable.GetComponent<LevelEditorCooldownParameter>();
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        // With a colliding key, the error is logged and nothing is read at all.
        if (_legacyJsonName.CompareTo(_jsonName) == 0)
        {
            GDbg.DebugLogError("Cooldown JSON Name collision between Legacy and component parameters. Please use something other than 'Cooldown' in _jsonName for " + this.name);
        }
        else if (schema.Cooldown.HasValue && !schema.GetParameterByKey<int?>(_jsonName).HasValue)
        {
            // Legacy data is used only when this component's own key holds no value, so newer
            // saves take priority.
            LegacyCooldownLength legacyLength = (LegacyCooldownLength)schema.Cooldown.Value;
            float legacyCooldown;
            bool isRandom = false;

            // Medium and any unknown value map to the medium replacement; Random uses it too but
            // also sets the random flag.
            switch (legacyLength)
            {
                case LegacyCooldownLength.Short:
                    legacyCooldown = _shortLegacyReplacement;
                    break;
                case LegacyCooldownLength.Long:
                    legacyCooldown = _longLegacyReplacement;
                    break;
                case LegacyCooldownLength.Random:
                    legacyCooldown = _mediumLegacyReplacement;
                    isRandom = true;
                    break;
                default:
                    legacyCooldown = _mediumLegacyReplacement;
                    break;
            }

            int closestSettingInd = 0;
            float closestSettingDif = float.MaxValue;

            // Picks the setting nearest the mapped cooldown. For example, Long maps to 5, and
            // settings 1, 3, 6 differ from it by 4, 2, 1, so index 2 wins; ties keep the earlier
            // index. For Random, the first random setting is taken at once, and until then random
            // settings still compete on their Cooldown value.
            for (int i = 0; i < _settings.Length; i++)
            {
                if (isRandom && _settings[i].IsRandom)
                {
                    closestSettingInd = i;
                    break;
                }

                float curDif = Mathf.Abs(_settings[i].Cooldown - legacyCooldown);
                if (curDif < closestSettingDif)
                {
                    closestSettingDif = curDif;
                    closestSettingInd = i;
                }
            }

            SetValue(closestSettingInd);
        }
        else
        {
            base.Read(schema);
        }
    }

    public override string[] GetEditorNames()
    {
        string[] editorNames = new string[_settings.Length];

        for (int i = 0; i < _settings.Length; i++)
        {
            // Random settings are labelled with the string ID; the others are labelled with their
            // cooldown number.
            editorNames[i] = _settings[i].IsRandom ? RandomEditorNameID : _settings[i].GetEditorName();
        }

        return editorNames;
    }

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
    {
        ParameterSelected parameterSelected = null;

        // A preview callback is attached only when previewing is on.
        if (_shouldPreview)
        {
            parameterSelected = new ParameterSelected(PreviewParameters);
        }

        // Selecting an entry stores its index; the list wraps around at both ends.
        return ParameterUtils.CreateSingleStringEntryArray(_editorNameID, CurrentVal, GetEditorNames(), ParameterWrapMode.Wrap, index => { SetValue(index); }, parameterSelected);
    }
}
