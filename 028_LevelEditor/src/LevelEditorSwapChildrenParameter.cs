/*
 * Lets a placed object show exactly one of several child objects, chosen by an index saved under a
 * configurable key in the object's data. SetToIndex is the single place the choice is applied. It
 * activates the chosen child, deactivates the rest and notifies swap responders. In the level
 * editor it also rebuilds the placeable's outline, colliders and shadow projection, because the
 * visible geometry changed. Reading, copying and the menu entry all end in SetToIndex, and
 * subclasses build on the same index.
 */
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

[RequireComponent(typeof(LevelEditorPlaceableObject))]
public class LevelEditorSwapChildrenParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
  [SerializeField]
  protected string _editorName = "UNDEFINED";
  [SerializeField]
  protected LevelEditorSwapChildrenParameter.SwapChildrenSetting[] _settings;
  /// <summary>
  /// Holds the localised names, filled on first use of SettingNames.
  /// </summary>
  private string[] _settingNames = null;
  [SerializeField]
  protected int _settingIndex = 0;
  [SerializeField]
  private string _jsonParamName = "UNDEFINED";
  
  public string[] SettingNames
  {
    get
    {
      if (this._settingNames == null)
      {
        this._settingNames = new string[this._settings.Length];
        for (int index = 0, len = this._settings.Length; index < len; ++index)
        {
          this._settingNames[index] = LevelEditorStringIDUtils.GetGeneric(this._settings[index].EditorName);
        }
      }
      return this._settingNames;
    }
  }

  public static string GetEditorNameID(string text)
  {
    return LevelEditorStringIDUtils.GetGeneric(text);
  }

  public int CurrentIndex => this._settingIndex;

  [System.Serializable]
  public struct SwapChildrenSetting
  {
    public string EditorName;
    public GameObject child;
  }

  protected virtual void Start()
  {
    if (!Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
      return;
    this.SetToIndex(this._settingIndex);
  }

  public void SetToIndex(int index)
  {
    // Only too-large indices are logged; negative ones are clamped to 0 silently.
    if (index >= this._settings.Length)
      GDbg.DebugLogError("LevelEditorDisableTransformsParameter has invalid index " + this);
    this._settingIndex = Mathf.Clamp(index, 0, this._settings.Length - 1);
    for (int index1 = 0; index1 < this._settings.Length; ++index1)
    {
      bool isActiveSetting = index1 == this._settingIndex;
      LevelEditorSwapChildrenParameter.SwapChildrenSetting setting = this._settings[index1];
      if (setting.child.IsNotNull())
      {
        setting.child.SetActive(isActiveSetting);
        ISwapChildrenParameterResponder[] componentsInChildren = setting.child.GetComponentsInChildren<ISwapChildrenParameterResponder>();
        // When the child has no responders of its own, the ones under this whole object are
        // notified instead, once per setting with that setting's active flag.
        if (componentsInChildren.Length == 0)
          componentsInChildren = this.GetComponentsInChildren<ISwapChildrenParameterResponder>();
        for (int index2 = 0; index2 < componentsInChildren.Length; ++index2)
        {
          componentsInChildren[index2].OnSwap(isActiveSetting);
        }
      }
    }
    // Outside the editor only the active children change; everything after this is editor upkeep.
    if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
      return;
    LevelEditorPlaceableObject componentInParent = this.gameObject.GetComponentInParent<LevelEditorPlaceableObject>();
    if
    (
      componentInParent.IsNull() || 
      LevelEditorOutlineManager.Instance.IsNull()
    )
      return;
    // The outline is removed before re-caching renderers so that only the now-enabled renderers
    // are collected. It is then restored with its previous colour if it was on.
    bool isOutlined = LevelEditorOutlineManager.Instance.IsOutlineEnabled(componentInParent.gameObject, out Color outlineColour);
    componentInParent.SetOutlined(false, new Color(), true);
    componentInParent.CacheOutlineRenderersEnabledOnly();
    if (isOutlined)
      componentInParent.SetOutlined(true, outlineColour, true);
    // Colliders are rebuilt and re-registered because the set of active children changed.
    componentInParent.ProcessColliders();
    LevelEditorPlaceableObject.RegisterAllCollidersForPlaceable(componentInParent);
    componentInParent.CorrectColliders();
    componentInParent.OnApplicationStateChanged();
    LevelEditorShadowProjector shadowProjector = LevelEditorManager.Instance.ShadowProjector;
    // The shadow projector is refreshed only when this object is the current selection.
    if (shadowProjector.IsNotNull() && LevelEditorManager.Instance.SelectedObject == componentInParent)
      shadowProjector.OnSelectedPlaceableObjectChanged(componentInParent);
  }

  public override void Read(UGCObjectDataSchema schema)
  {
    // Without a saved value under the key, the current index is kept.
    int? dataByKey = schema.GetParameterByKey<int?>(this._jsonParamName);
    if (!dataByKey.HasValue)
      return;
    this._settingIndex = dataByKey.Value;
    this.SetToIndex(this._settingIndex);
  }

  public override void Write(UGCObjectDataSchema schema)
  {
    schema.SetParameterByKey(this._jsonParamName, this._settingIndex);
  }

  public virtual void CopyFromComponent(LevelEditorPlaceableObject originalObject)
  {
    // Several swap components can sit on one object, so the matching one is found by equal editor
    // name and only the first match is used.
    LevelEditorSwapChildrenParameter[] components = originalObject.GetComponents<LevelEditorSwapChildrenParameter>();
    if (components.IsNull() || components.Length == 0)
      GDbg.DebugLogError("Failed to copy LevelEditorSwapChildrenParameter");
    for (int index = 0; index < components.Length; ++index)
    {
      LevelEditorSwapChildrenParameter swapChild = components[index];
      if (swapChild._editorName.CompareTo(this._editorName) == 0)
      {
        this.SetToIndex(swapChild._settingIndex);
        break;
      }
    }
  }

  public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
  {
    this.CopyFromComponent(originalObject);
  }

  public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
  {
    return ParameterUtils.CreateSingleStringEntryArray(LevelEditorSwapChildrenParameter.GetEditorNameID(this._editorName), this._settingIndex, this.SettingNames, ParameterWrapMode.Wrap, new ParameterChangedIndex(this.SetToIndex));
  }
}
