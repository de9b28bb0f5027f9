/*
 * Rotates a list of transforms about one axis by a whole-degree tilt chosen in the parameters
 * menu, and passes the resulting tilt to responders under the object. The stored tilt is what is
 * saved in CurrentTilt and shown to the user. The applied angle adds an instance offset that, with
 * UseStartOffset, cancels the object's built-in offset so the object starts unrotated. Copies also
 * carry a clone offset that is added only for responders. The menu skips over an optional deadzone
 * range of values.
 */
using System.Collections.Generic;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

[DisallowMultipleComponent]
[RequireComponent(typeof(LevelEditorPlaceableObject))]
public class LevelEditorTiltParameter : LevelEditorPlaceableParameterHandler, ITiltInterface, ILevelEditorOnlyComponent
{
  protected string GetTiltEditorName => GetEditorNameID(this.TiltEditorName);
  [UnityEngine.HideInInspector]
  public int CurrentTilt = 90;
  public int MinTilt = 0;
  public int MaxTilt = 180;
  public int TiltStep = 1;
  public bool TiltDeadzone = false;
  public int DeadzoneStart = 0;
  public int DeadzoneEnd = 0;
  private const string TILT_PARAM_NAME = "CurrentTiltParam";
  public string TiltEditorName = "Tilt";
  [SerializeField]
  private List<Transform> tiltTransforms;
  [SerializeField]
  private Vector3 tiltAxis;
  private Quaternion startRotation;
  private string Format = "{0}°";
  [UnityEngine.SerializeField]
  private int _objectTiltOffset = 0;
  public bool UseStartOffset = true;
  private int _instanceTiltOffset = 0;
  private int _cloneTiltOffset = 0;

  public static string GetEditorNameID(string text)
  {
    // Matching is case-insensitive; names without a mapping are returned as given.
    switch (text.ToLower())
    {
      case "tilt":
        return "wle_param_43";
      case "max tilt":
        return "wle_max_tilt";
      default:
        return text;
    }
  }

  private void Awake()
  {
    // Example with an object offset of 90: CurrentTilt shows 90 and the instance offset is -90, so
    // the applied angle is 0.
    this.CurrentTilt = this._objectTiltOffset;
    if (UseStartOffset)
      this._instanceTiltOffset = -this._objectTiltOffset;
    else
      this._instanceTiltOffset = 0;

    this.SetTiltTransform(this.tiltTransforms);
    if (!Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
      return;
    this.TiltObject(false);
  }

  public void SetTiltTransform(List<Transform> newTiltTransform)
  {
    this.tiltTransforms = newTiltTransform;
    if (this.tiltTransforms.Count > 0)
    {
      for (int index = 0, len = this.tiltTransforms.Count; index < len; ++index)
      {
        // Every transform is reset to identity, so startRotation, taken from the first one, is
        // identity as well.
        this.tiltTransforms[index].localRotation = Quaternion.identity;
      }
      this.startRotation = this.tiltTransforms[0].localRotation;
    }
  }

  public void TiltObject(bool reset = false)
  {
    // A reset returns to the object offset; otherwise the value is kept within MinTilt to MaxTilt.
    if (reset)
      this.CurrentTilt = this._objectTiltOffset;
    else
      this.CurrentTilt = Mathf.Clamp(this.CurrentTilt, this.MinTilt, this.MaxTilt);

    if (this.tiltTransforms == null)
      return;
    for (int index = 0, len = this.tiltTransforms.Count; index < len; ++index)
    {
      // The axis is normalised for the rotation but used as given when scaling the value sent to
      // responders.
      this.tiltTransforms[index].localRotation = this.startRotation * Quaternion.Euler(this.tiltAxis.normalized * (float) (this.CurrentTilt + this._instanceTiltOffset));
    }
    IParameterTiltResponder[] componentsInChildren = this.GetComponentsInChildren<IParameterTiltResponder>();
    for (var responderIndex = 0; responderIndex < componentsInChildren.Length; ++responderIndex)
    {
      var current = this.CurrentTilt + this._instanceTiltOffset;
      componentsInChildren[responderIndex].SetTilt((current + this._cloneTiltOffset) * this.tiltAxis);
    }
  }

  public override void Read(UGCObjectDataSchema schema)
  {
    int? currentTilt = schema.CurrentTilt;
    if (!currentTilt.HasValue)
      return;
    this.CurrentTilt = currentTilt.Value;
    this.TiltObject(false);
  }

  public override void Write(UGCObjectDataSchema schema)
  {
    schema.CurrentTilt = new int?(this.CurrentTilt);
  }

  public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
  {
    LevelEditorTiltParameter component = originalObject.GetComponent<LevelEditorTiltParameter>();
    if (component.IsNull())
      GDbg.DebugLogError("Failed to copy LevelEditorTiltParameter");
    // The original's instance offset is copied before the clone offset is worked out from it. With
    // an object offset of 90 and an instance offset of -90, the clone offset is 0.
    _instanceTiltOffset = component._instanceTiltOffset;
    this.CurrentTilt = component.CurrentTilt;
    if(UseStartOffset)
      _cloneTiltOffset = -(this._objectTiltOffset + this._instanceTiltOffset);
    else
      _cloneTiltOffset = 0;
    this.TiltObject();
  }

  public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
  {
    this.CopyFromComponent(originalObject);
  }

  public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
  {
    ParameterSelected onSelected = null;
    if (this._shouldPreview)
      onSelected = new ParameterSelected(this.PreviewParameters);
    return ParameterUtils.CreateSingleIntEntryArray(this.GetTiltEditorName, this.CurrentTilt, this.MinTilt, this.MaxTilt, this.TiltStep, ParameterWrapMode.NoWrap, (System.Action<int>) (value =>
    {
      bool jumpedDeadzone = false;
      if (this.TiltDeadzone)
      {
        // Values landing in the deadzone jump past it in the direction of travel: with a deadzone
        // of 80 to 100, a step of 5 and a current value of 75, a new value of 80 becomes 105.
        if (value >= this.DeadzoneStart && value <= this.DeadzoneEnd)
        {
          value = value > this.CurrentTilt ? this.DeadzoneEnd + this.TiltStep : this.DeadzoneStart - this.TiltStep;
          value = Mathf.Clamp(value, this.MinTilt, this.MaxTilt);
          jumpedDeadzone = true;
        }
      }
      this.CurrentTilt = value;
      this.TiltObject(false);
      if (!jumpedDeadzone)
        return;
      // The menu is rebuilt after a jump so it shows the adjusted value instead of the one picked.
      ParameterUtils.RebuildParametersMenu();
    }), this.Format, onSelected, false, true);
  }
}
