/*
 * Generic aggregate that keeps one enum setting of type T. Whenever it changes, the value is
 * stored in the compound's AggregateSettings under a key chosen by the subclass. The menu sees the
 * setting by index and by localised name, and subclasses supply the key and each value's label.
 * _hasStarted records that Awake has pushed the serialized setting into the compound.
 * RestoreFromParameters uses it to tell a missing key apart from a not-yet-initialised object.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;
using Object = UnityEngine.Object;

public abstract class CompoundEnumAggregateBehaviour<T> : CompoundAggregateBehaviour where T : struct, IConvertible
{
    [SerializeField]
    private T _setting;
    [SerializeField]
    private string EditorSettingName;

    protected bool _hasStarted = false;

    /// <summary>
    /// After lowercasing, any name other than "movement pattern" maps to the cooldown ID.
    /// </summary>
    public string GetEditorSettingNameID =>
        EditorSettingName.ToLower() == "movement pattern" ?
        "wle_param_56" :
        "wle_cooldown_pattern";

    protected override void Awake()
    {
        base.Awake();

        // Assigning through the property writes the serialized value into the compound at
        // start-up.
        Setting = _setting;
        _hasStarted = true;
    }

    public T Setting
    {
        get { return _setting; }
        set
        {
            _setting = value;
            RefreshSettings();
        }
    }

    public virtual int GetSettingIndex()
    {
        // Indexes follow Enum.GetValues order, which sorts by the values' unsigned magnitude
        // rather than declaration order. GetSettingNames and SetSettingByIndex use the same order.
        Array enumValueArray = Enum.GetValues(typeof(T));
        for (int i = 0; i < enumValueArray.Length; i++)
        {
            object enumValue = enumValueArray.GetValue(i);
            if (enumValue == null)
            {
                continue;
            }

            if (((T)enumValue).Equals(Setting))
            {
                return i;
            }
        }

        // Returns -1 when no enum value equals the current setting.
        GDbg.DebugLogError("[CompoundEnumAggregateBehaviour] Default Setting not set for " + name);
        return -1;
    }

    public virtual string[] GetSettingNames()
    {
        Array enumValueArray = Enum.GetValues(typeof(T));
        List<string> settingNames = new List<string>(enumValueArray.Length);

        foreach (T enumValue in enumValueArray)
        {
            settingNames.Add(GetNameForValue(enumValue));
        }

        return settingNames.ToArray();
    }

    /// <summary>
    /// Preferred version to pass to Level Editor Menu functions
    /// </summary>
    /// <param name="newIndex"></param>
    public void SetSettingByIndex(int newIndex)
    {
        Array enumValueArray = Enum.GetValues(typeof(T));
        // An index outside the enum's range makes Array.GetValue throw.
        Setting = (T)enumValueArray.GetValue(newIndex);
        RefreshSettings();
    }

    public override void RefreshSettings()
    {
        if (_compound.IsNotNull())
        {
            _compound.AggregateSettings[GetSettingParameterName()] = _setting;
        }
    }

    public override void RestoreFromParameters()
    {
        string settingParameterName = GetSettingParameterName();
        // Once started, a missing key is logged and nothing changes. Before start, the serialized
        // setting is applied and the compound fetched, and then the stored value is read.
        if (_hasStarted && !_compound.AggregateSettings.ContainsKey(settingParameterName))
        {
            GDbg.DebugLogError("Unable to restore AggregateBehaviour" + this);
            return;
        }
        else if (!_hasStarted)
        {
            Setting = _setting;
            _hasStarted = true;
            _compound = GetComponent<CompoundSimpleGroup>();
        }

        // The stored object must be a boxed T for this cast to succeed.
        Setting = (T)_compound.AggregateSettings[settingParameterName];
    }

    public override void Read(UGCObjectDataSchema schema)
    {
        if(_compound == null)
        {
            _compound = GetComponent<CompoundSimpleGroup>();
        }

        string settingKey = GetSettingParameterName();

        T schemaSetting;
        // If the key is absent from the schema, the current setting is kept.
        if(schema.TryGetParameterByKeyEnum(settingKey, out schemaSetting))
        {
            Setting = schemaSetting;
        }
    }

    public abstract string GetNameForValue(T value);
    public abstract string GetSettingParameterName();
}
