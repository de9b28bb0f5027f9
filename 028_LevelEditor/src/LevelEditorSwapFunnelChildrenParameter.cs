/*
 * Groups the inherited children in pairs, one pair per funnel depth, so the menu only offers the
 * two choices for the current depth. Changing the depth keeps the chosen side of the pair. Depth d
 * uses flat indices (d - 1) * 2 and (d - 1) * 2 + 1.
 */
using FG.Common.LevelEditor.Serialization;
using UnityEngine;
using Albenia.Framework;

public class LevelEditorSwapFunnelChildrenParameter : LevelEditorSwapChildrenParameter
{
  [SerializeField]
  private const int ElementsPerFunnelDepth = 2;
  private int _currentFunnelDepth = 1;
  private IParameterSwapChildrenMatrixResponder[] responders = null;

  public int CurrentFunnelDepth
  {
    get => this._currentFunnelDepth;
    set
    {
      if (this._currentFunnelDepth == value)
        return;
      this._currentFunnelDepth = value;
      this.SetToIndex(this.GetCurrentElement());
    }
  }

  private void Awake()
  {
    this.responders = this.GetComponentsInChildren<IParameterSwapChildrenMatrixResponder>();
  }

  public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(LevelEditorPlaceableObject obj)
  {
    return ParameterUtils.CreateSingleStringEntryArray(LevelEditorSwapChildrenParameter.GetEditorNameID(this._editorName), this._settingIndex % 2, this.GetSettingNames(), ParameterWrapMode.Wrap, new ParameterChangedIndex(this.SetFunnelIndex));
  }

  private int GetCurrentElement()
  {
    // Example: depth 3 with flat index 5 keeps side 5 % 2 = 1 and gives 4 + 1 = 5; after moving to
    // depth 2 it gives 2 + 1 = 3.
    return (this._currentFunnelDepth - 1) * 2 + this._settingIndex % 2;
  }

  private void SetFunnelIndex(int id)
  {
    // Turns the menu's side 0 or 1 back into a flat index for the current depth, then notifies the
    // responders found in Awake.
    this.SetToIndex(id + 2 * (this._currentFunnelDepth - 1));
    if (this.responders.IsNull())
      return;
    foreach (IParameterSwapChildrenMatrixResponder responder in this.responders)
      responder.OnChildSwapped();
  }

  private string[] GetSettingNames()
  {
    string[] settingNames = new string[2];
    for (int index = 0; index < 2; ++index)
      settingNames[index] = LevelEditorStringIDUtils.GetGeneric(this._settings[(this._currentFunnelDepth - 1) * 2 + index].EditorName);
    return settingNames;
  }
}
