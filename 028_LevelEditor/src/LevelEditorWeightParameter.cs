/*
 * Lets a placed object pick one of several weight presets, each scaling a base weight, and pushes
 * the result to every weight responder under it. The preset index is saved in the WeightIndex
 * field of the object's data, restored from it, copied from another placeable and chosen from a
 * wrapping list in the parameters menu. Every path applies it through SetWeightIndex.
 */
using System;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorWeightParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
  /// <summary>
  /// A name of stiffness in any letter case picks one string ID; any other name picks the other.
  /// </summary>
  public string WeightEditorName => this._weightEditorName.ToLower() == "stiffness" ? "wle_param_74" : "wle_param_75";
  [SerializeField]
  private string _weightEditorName = "Stiffness";
  [SerializeField]
  private LevelEditorWeightParameter.WeightSetting[] _weightSettings;
  private string[] _weightSettingNames = null;
  private const string WEIGHT_PARAM_NAME = "WeightIndexParam";
  [SerializeField]
  private float _baseWeight = 1f;
  [SerializeField]
  private int _weightSettingIndex = 1;

  public int WeightSettingIndex
  {
    get => this._weightSettingIndex;
    set => this.SetWeightIndex(value);
  }

  public string[] WeightSettingsNames
  {
    get
    {
      // Names are localised once and cached.
      if (this._weightSettingNames.IsNull())
      {
        this._weightSettingNames = new string[this._weightSettings.Length];
        for (int index = 0; index < this._weightSettings.Length; ++index)
          this._weightSettingNames[index] = LevelEditorStringIDUtils.GetGeneric(this._weightSettings[index].EditorName);
      }
      return this._weightSettingNames;
    }
  }
  
  private void SetWeightIndex(int index)
  {
    // Only too-large indices are logged, but both ends are clamped.
    if (index >= this._weightSettings.Length)
      GDbg.DebugLogError("LevelEditorWeightParamater has mismatched the amount of settins for" + this);
    this._weightSettingIndex = Mathf.Clamp(index, 0, this._weightSettings.Length - 1);
    // The product is taken in double and then narrowed; a base of 2 with a preset value of 0.5
    // sends 1 to responders.
    float weightValue = (float) ((double) this._baseWeight * (double) this._weightSettings[this._weightSettingIndex].WeightValue);
    // Responders are looked up on every change, so newly added children are included.
    IParameterWeightResponder[] componentsInChildren = this.GetComponentsInChildren<IParameterWeightResponder>();
    for (int index1 = 0; index1 < componentsInChildren.Length; ++index1)
    {
      componentsInChildren[index1].SetWeight(weightValue);
    }
  }

  private void OnEnable()
  {
    // In the editor the current preset is reapplied each time the component is enabled.
    if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
      return;
    this.SetWeightIndex(this._weightSettingIndex);
  }

  public override void Read(UGCObjectDataSchema schema)
  {
    int? weightIndex = schema.WeightIndex;
    // Without a saved index, the current preset stays.
    if (!weightIndex.HasValue)
      return;
    this._weightSettingIndex = weightIndex.Value;
    this.SetWeightIndex(this._weightSettingIndex);
  }

  public override void Write(UGCObjectDataSchema schema)
  {
    schema.WeightIndex = new int?(this._weightSettingIndex);
  }

  public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
  {
    LevelEditorWeightParameter component = originalObject.GetComponent<LevelEditorWeightParameter>();
    if (component.IsNull())
      GDbg.DebugLogError("Failed to copy LevelEditorWeightParamater");
    this.SetWeightIndex(component._weightSettingIndex);
  }

  public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
  {
    this.CopyFromComponent(originalObject);
  }

  public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
  {
    return ParameterUtils.CreateSingleStringEntryArray(
      this.WeightEditorName, 
      this.WeightSettingIndex, 
      this.WeightSettingsNames, 
      ParameterWrapMode.Wrap, 
      (ParameterChangedIndex) (index => this.WeightSettingIndex = index));
  }

  [Serializable]
  public struct WeightSetting
  {
    public string EditorName;
    public float WeightValue;
  }
}
