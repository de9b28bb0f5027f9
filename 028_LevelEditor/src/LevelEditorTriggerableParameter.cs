/*
 * String-struct parameter whose settings each carry a name and a trigger-once flag; choosing a
 * setting passes that flag to every triggerable responder under the object.
 */
using System;
using FG.Common.LevelEditor.Serialization;
using UnityEngine;
using Albenia.Framework;

[RequireComponent(typeof (LevelEditorPlaceableObject))]
[DisallowMultipleComponent]
public class LevelEditorTriggerableParameter : 
  LevelEditorStringStructParameter<LevelEditorTriggerableParameter.ITriggerableParamStruct>,
  ILevelEditorOnlyComponent
{
  private IParameterTriggerableResponder[] _responders;

  protected override void OnValueChanged(
    LevelEditorTriggerableParameter.ITriggerableParamStruct setting)
  {
    // Responders are looked up on the first change and cached, so ones added later are not seen.
    if (this._responders == null)
      this._responders = this.GetComponentsInChildren<IParameterTriggerableResponder>();
    for (int index = 0; index < this._responders.Length; ++index)
      this._responders[index].SetTriggerable(setting.TriggerOnce);
  }
  
  [Serializable]
  public struct ITriggerableParamStruct : IParameterStringStruct
  {
    public string Name;
    public bool TriggerOnce;
    public string GetEditorName()
    {
      return this.Name;
    }
  }

  protected override LevelEditorGenericParameter<int> GetComponent(LevelEditorPlaceableObject placeable)
  {
    // Finds this parameter type on another placeable.
    return placeable.GetComponent<LevelEditorTriggerableParameter>();
  }
}
