/*
 * Base for level-editor parameters whose value is an int index into a serialized array of named
 * setting structs. The index is stored under _jsonName in the object's data and shown as a
 * wrapping list of localised names. Each change is turned into the matching struct for the
 * subclass's handler.
 */
using FG.Common.LevelEditor.Serialization;
using UnityEngine;
using Albenia.Framework;
using MIVAREX.Utility;

public abstract class LevelEditorStringStructParameter<T> : LevelEditorGenericParameter<int> 
    where T : IParameterStringStruct
  {
    [SerializeField]
    protected T[] _settings;

    /// <summary>
    /// A missing key reads as 0, so the first setting is chosen.
    /// </summary>
    protected override int GetValueFromNode(UGCObjectDataSchema schema) => schema.GetParameterByKey<int?>(this._jsonName).GetValueOrDefault();

    protected override void WriteValueToNode(UGCObjectDataSchema schema) => schema.SetParameterByKey(this._jsonName, this.CurrentVal);

    protected abstract void OnValueChanged(T setting);

    /// <summary>
    /// The index is not range-checked here, so it must lie within _settings.
    /// </summary>
    protected override void OnValueChanged(int index) => this.OnValueChanged(this._settings[index]);

    public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(
      LevelEditorPlaceableObject obj)
    {
      ParameterSelected onSelected = null;
      // The preview callback is only attached when _shouldPreview is set.
      if (this._shouldPreview)
        onSelected = new ParameterSelected(this.PreviewParameters);
      return ParameterUtils.CreateSingleStringEntryArray(this._editorNameID, this.CurrentVal, this.GetEditorNames(), ParameterWrapMode.Wrap, (ParameterChangedIndex) (index => this.SetValue(index)), onSelected);
    }

    public virtual string[] GetEditorNames()
    {
      string[] editorNames = new string[this._settings.Length];
      // Names are localised afresh on every call rather than cached.
      for (int index = 0; index < this._settings.Length; ++index)
        editorNames[index] = LevelEditorStringIDUtils.GetGeneric(this._settings[index].GetEditorName());
      return editorNames;
    }
  }
