/*
 * Treats the inherited flat list of swappable children as a two-dimensional grid. The user picks a
 * row (matrix setting) and a column (default setting) as two separate menu entries. The two picks
 * are folded into one flat index for the base class to activate and save, and unpacked from it
 * again after reading or copying. After each change, responders found under the object in Awake
 * are told that a child was swapped.
 */
using FG.Common.LevelEditor.Serialization;
using Albenia.Framework;

[UnityEngine.RequireComponent(typeof(LevelEditorPlaceableObject))]
public class LevelEditorSwapChildrenMatrixParameter : LevelEditorSwapChildrenParameter
{
  [UnityEngine.Header("Matrix Fields")]
  [UnityEngine.SerializeField]
  private string _matrixEditorName = "UNDEFINED";
  [UnityEngine.SerializeField]
  private string[] _defaultSettingNames;
  [UnityEngine.SerializeField]
  private string[] _matrixSettingNames;
  [UnityEngine.SerializeField]
  private int _defaultSettingsIndex = 0;
  [UnityEngine.SerializeField]
  private int _matrixSettingIndex = 0;
  [UnityEngine.SerializeField]
  private bool _displaySecondParameter = true;
  /// <summary>
  /// Filled in Awake; OnIndexUpdated does nothing while it is still null.
  /// </summary>
  private IParameterSwapChildrenMatrixResponder[] responders = null;
  private string[] _localisedMatrixSettingNames;
  private string[] _localisedDefaultSettingNames;

  public int MatrixSettingsIndex
  {
    get => this._matrixSettingIndex;
    set
    {
      // Setting the same value again does nothing, so responders are not notified twice.
      if (this._matrixSettingIndex == value)
        return;
      this.SetToMatrixIndex(value);
    }
  }

  private void Awake()
  {
    this.responders = this.GetComponentsInChildren<IParameterSwapChildrenMatrixResponder>();
  }

  public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(
    LevelEditorPlaceableObject obj)
  {
    // Two slots are allocated. When the matrix entry is hidden, the default entry moves to slot 0.
    LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] parameterMenuNodeEntryArray = new LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[2];
    // This runs every time the menu is built and fills separate arrays with the localised names,
    // leaving the source name arrays untouched.
    this.LocaliseSettingNames();
    int index = 0;
    if(this._displaySecondParameter)
    {
      parameterMenuNodeEntryArray[index] = ParameterUtils.CreateStringEntry(GetEditorNameID(_matrixEditorName), this._matrixSettingIndex, this._localisedMatrixSettingNames, ParameterWrapMode.Wrap, SetToMatrixIndex);
      ++index;
    }

    parameterMenuNodeEntryArray[index] = ParameterUtils.CreateStringEntry(GetEditorNameID(_editorName), _defaultSettingsIndex, _localisedDefaultSettingNames, ParameterWrapMode.Wrap, SetToDefaultIndex);
    return parameterMenuNodeEntryArray;
  }

  private void LocaliseSettingNames()
  {
    this._localisedMatrixSettingNames = new string[this._matrixSettingNames.Length];
    for (int index = 0, len = this._matrixSettingNames.Length; index < len; ++index)
    {
      this._localisedMatrixSettingNames[index] = LevelEditorStringIDUtils.GetGeneric(this._matrixSettingNames[index]);
    }

    this._localisedDefaultSettingNames = new string[this._defaultSettingNames.Length];
    for (int index = 0, len = this._defaultSettingNames.Length; index < len; ++index)
    {
      this._localisedDefaultSettingNames[index] = LevelEditorStringIDUtils.GetGeneric(this._defaultSettingNames[index]);
    }
  }

  protected override void Start()
  {
    base.Start();
    // Reapplies the stored matrix choice so the flat index and responders match it on start. In
    // the editor, base.Start has already applied the flat index before this.
    this.SetToMatrixIndex(this._matrixSettingIndex);
  }

  private void SetToDefaultIndex(int index)
  {
    this._defaultSettingsIndex = index;
    this.SetToIndex(this.GetCalculatedIndex());
    this.OnIndexUpdated();
  }

  private void SetToMatrixIndex(int index)
  {
    this._matrixSettingIndex = index;
    this.SetToIndex(this.GetCalculatedIndex());
    this.OnIndexUpdated();
  }

  private int GetCalculatedIndex()
  {
    // Row-major packing: with three default names, matrix 2 and default 1 give 1 + 2 * 3 = 7.
    // SetToIndex clamps the result to the settings count.
    return (this._defaultSettingsIndex + (this._matrixSettingIndex * this._defaultSettingNames.Length));
  }

  public override void Read(UGCObjectDataSchema schema)
  {
    base.Read(schema);
    // base.Read only sets the flat index. The two sub-indices are recomputed from it, and
    // responders are told the change came from loading.
    this.UpdateParamIndicies(true);
  }

  private void UpdateParamIndicies(bool fromRead = false)
  {
    // Inverse of GetCalculatedIndex: 7 with three default names gives matrix 7 / 3 = 2 and default
    // 7 % 3 = 1.
    this._matrixSettingIndex = this._settingIndex / this._defaultSettingNames.Length;
    this._defaultSettingsIndex = this._settingIndex % this._defaultSettingNames.Length;
    OnIndexUpdated(fromRead);
  }

  public override void CopyFromComponent(LevelEditorPlaceableObject originalObject)
  {
    base.CopyFromComponent(originalObject);
    this.UpdateParamIndicies();
  }

  public virtual void OnIndexUpdated(bool fromRead = false)
  {
    if (this.responders.IsNull())
      return;
    foreach (IParameterSwapChildrenMatrixResponder responder in this.responders)
      responder.OnChildSwapped(fromRead);
  }
}
