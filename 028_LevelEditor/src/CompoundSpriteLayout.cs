/*
 * Switches between child objects that each pair a sprite with a layout name, and offers two editor
 * parameters: the sprite, and a layout among that sprite's layouts. Setup scans the
 * CompoundSpriteLayoutElement children to build each sprite's distinct layout list and a lookup
 * from a sprite-and-layout key to its child. Setting either index property runs RefreshSettings.
 * RefreshSettings stores both indices in the group's AggregateSettings and activates only the
 * matching child. Stored indices are kept raw and are clamped only when used.
 */
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

public class CompoundSpriteLayout : CompoundAggregateBehaviour
{
  #region PUBLIC

  [SerializeField]
  private string _layoutEditorName = "wle_param_61";

  [SerializeField]
  private string _spriteEditorName = "wle_param_29";

  /// <summary>
  /// These are the keys under which both selected indices are written to, and read back from, the
  /// group's AggregateSettings.
  /// </summary>
  private string _layoutParam = "SpriteLayout";
  private string _spriteParam = "SpriteLayoutColor";

  /// <summary>
  /// Maps each sprite to its distinct layout names in the order the children were found.
  /// _spriteOptions keeps the sprites in first-seen order.
  /// </summary>
  public Dictionary<Sprite, List<string>> _spriteLayouts = new Dictionary<Sprite, List<string>>();

  private int _selectedLayoutIndex = 0;
  private int _selectedSpriteIndex = 0;

  /// <summary>
  /// Each setter rebuilds the compound at once through RefreshSettings, even when the value is out
  /// of range.
  /// </summary>
  public int SelectedLayoutIndex { get { return _selectedLayoutIndex; } set { _selectedLayoutIndex = value; RefreshSettings(); } }
  public int SelectedSpriteIndex { get { return _selectedSpriteIndex; } set { _selectedSpriteIndex = value; RefreshSettings(); } }

  private Sprite[] _spriteOptions;

  private GameObject _selectedPrefab;

  [SerializeField]
  private CompoundSpriteLayoutElement[] _elements;

  private Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();

  private LevelEditorPlaceableObject _placeableObject;

  /// <summary>
  /// Includes inactive children. Elements that share a sprite name and a layout share a key, so the
  /// later child in the hierarchy takes the _objects entry.
  /// </summary>
  private void Setup()
  {
    _compound = GetComponent<CompoundSimpleGroup>();
    _placeableObject = _compound.GetComponent<LevelEditorPlaceableObject>();

    _elements = GetComponentsInChildren<CompoundSpriteLayoutElement>(true);
    _objects.Clear();
    _spriteLayouts.Clear();

    var spriteOptions = new List<Sprite>();
    var layoutOptions = new List<string>();
    foreach(var element in _elements)
    {
      if(!spriteOptions.Contains(element.Sprite))
      {
        spriteOptions.Add(element.Sprite);
        _spriteLayouts[element.Sprite] = new List<string>();
      }

      if(!_spriteLayouts[element.Sprite].Contains(element.Layout))
      {
        _spriteLayouts[element.Sprite].Add(element.Layout);
      }

      _objects[MakeKey(element.Sprite, element.Layout)] = element.Object;
    }

    _spriteOptions = spriteOptions.ToArray();
  }

  private string MakeKey(Sprite color, string layout)
  {
    return color.name + "_" + layout;
  }

  protected override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] GetSpecializedParameterEntries()
  {
    // Clamps the stored sprite index for display. With 3 sprites and a stored index of 7, the menu
    // shows index 2.
    var layoutIndex = Mathf.Clamp(_selectedSpriteIndex, 0, _spriteOptions.Length - 1);
    var color = _spriteOptions[layoutIndex];
    // The layout index is clamped against the chosen sprite's own layout count, because different
    // sprites can have different numbers of layouts.
    var colorLayoutIndex = Mathf.Clamp(_selectedLayoutIndex, 0, _spriteLayouts[color].Count - 1);

    var entries = new LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[2];

    entries[0] = ParameterUtils.CreateBitmapEntry(_spriteEditorName,
      layoutIndex,
       _spriteOptions,
      ParameterWrapMode.Wrap,
      ChangedSpriteIndex);

    entries[1] = ParameterUtils.CreateStringEntry(_layoutEditorName,
      colorLayoutIndex,
        _spriteLayouts[color].ToArray(),
       ParameterWrapMode.Wrap,
      ChangedLayoutIndex);

    return entries;
  }

  public void ChangedLayoutIndex(int newIndex)
  {
    SelectedLayoutIndex = newIndex;
    FG.Common.LevelEditorManager.Instance.OnSelectedObjectUpdated(true, _placeableObject);
  }

  public void ChangedSpriteIndex(int newIndex)
  {
    SelectedSpriteIndex = newIndex;
    // The menu is rebuilt here and not for a layout change, because the layout entry's options
    // depend on the selected sprite.
    ParameterUtils.RebuildParametersMenu();
    FG.Common.LevelEditorManager.Instance.OnSelectedObjectUpdated(true, _placeableObject);
  }

  /// <summary>
  /// Stores the raw indices and clamps local copies for the lookup. It hides every mapped child,
  /// then activates the one that matches. If nothing matches, all of them stay hidden.
  /// </summary>
  private void SelectPrefab(int spriteIndex, int layoutIndex)
  {
    if(_compound.IsNull())
    {
      Setup();
    }

    _selectedSpriteIndex = spriteIndex;
    _selectedLayoutIndex = layoutIndex;

    spriteIndex = Mathf.Clamp(spriteIndex, 0, _spriteOptions.Length - 1);
    var color = _spriteOptions[spriteIndex];
    layoutIndex = Mathf.Clamp(layoutIndex, 0, _spriteLayouts[color].Count - 1);

    foreach (var obj in _objects.Values)
    {
      obj.SetActive(false);
    }
    var key = MakeKey(color, _spriteLayouts[color][layoutIndex]);
    if(_objects.ContainsKey(key))
    {
      _selectedPrefab = _objects[key];
      _selectedPrefab.SetActive(true);
    }
    else
    {
      _selectedPrefab = null;
    }
  }

  public override void RefreshSettings()
  {
    // Outside play mode this returns early, so the compound is neither torn down nor regenerated.
    if(!Application.isPlaying)
    {
      return;
    }

    if(_compound.IsNull() || _spriteOptions == null)
    {
      Setup();
    }

    if(_compound.IsNotNull())
    {
      // Generated objects are torn down before the active child is switched and the object is
      // finalised.
      _compound.TearDownGeneratedObjects();
      _compound.AggregateSettings[_layoutParam] = _selectedLayoutIndex;
      _compound.AggregateSettings[_spriteParam] = _selectedSpriteIndex;
      SelectPrefab(_selectedSpriteIndex, _selectedLayoutIndex);
      _compound.FinaliseObject(_compound.gameObject);
    }
  }

  public override void RestoreFromParameters()
  {
    // If either key is missing, it logs an error and leaves the selection unchanged.
    if((!_compound.AggregateSettings.ContainsKey(_layoutParam)) || (!_compound.AggregateSettings.ContainsKey(_spriteParam)))
    {
      GDbg.DebugLogError("Unable to restore AggregateBehaviour" + this);
    }
    else
    {
      // Each assignment triggers a full RefreshSettings, so restoring refreshes twice: layout
      // first, then sprite.
      SelectedLayoutIndex = (int)_compound.AggregateSettings[_layoutParam];
      SelectedSpriteIndex = (int)_compound.AggregateSettings[_spriteParam];
    }
  }

  #endregion PUBLIC

  public override void Read(UGCObjectDataSchema schema)
  {
    // Only the group is fetched here. The setters below reach Setup through RefreshSettings while
    // _spriteOptions is still null.
    if(_compound == null)
    {
      _compound = GetComponent<CompoundSimpleGroup>();
    }

    // Both schema values are required; with only one present, the current selection is kept.
    if(!schema.SpriteLayout.HasValue || !schema.SpriteLayoutColor.HasValue) return;
    
    SelectedLayoutIndex = schema.SpriteLayout.Value;
    SelectedSpriteIndex = schema.SpriteLayoutColor.Value;
  }
}
