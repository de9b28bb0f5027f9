/*
 * Lets a placed object switch between visual styles. Each style swaps the materials on listed
 * renderers and may override a texture through a property block. The chosen style is a single
 * index that is saved in the StyleParam field of the object's data, restored from it, copied from
 * another placeable and changed from a thumbnail picker in the parameters menu. Every path that
 * changes the index goes through SetByIndex, which clamps it and applies the style at once.
 */
using System;
using FG.Common.Fraggle;
using FG.Common.LevelEditor.Serialization;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

[DisallowMultipleComponent]
public class LevelEditorStyleParameter : LevelEditorPlaceableParameterHandler, ILevelEditorOnlyComponent
{
  public string EditorNameID => LevelEditorStringIDUtils.GetGeneric(_editorName);
  [SerializeField]
  protected LevelEditorStyleParameter.StyleSetting[] _settings;

  [SerializeField]
  private string _editorName = "Name In Parameters Menu";
  private const string STYLE_PARAM_NAME = "StyleParam";
  private string[] _settingNames = null;
  [SerializeField]
  private int _settingIndex = 0;

  public string[] SettingNames 
  { 
    get
    {
      // Built once on first read and cached, so later edits to _settings do not show up here.
      if (this._settingNames == null)
      {
        this._settingNames = new string[this._settings.Length];
        for (int index = 0; index < this._settings.Length; ++index)
          this._settingNames[index] = this._settings[index].EditorName;
      }
      return this._settingNames;
    }
  }
  
  public int SettingIndex
  {
    get => this._settingIndex;
    set => this.SetByIndex(value);
  }

  [Serializable]
  public struct StyleSetting
  {
    public string EditorName => LevelEditorStringIDUtils.GetColour(this.StyleName);
    public string StyleName;
    public LevelEditorStyleParameter.RendererStyleDefinition[] Definition;
    public Sprite Thumbnail;
  }

  [Serializable]
  public struct RendererStyleDefinition
  {
    public Renderer renderer;
    public Material[] materials;
    public LevelEditorStyleParameter.TextureDefinition[] textures;
  }

  [Serializable]
  public struct TextureDefinition
  {
    public Texture texture;
    public string textureName;
  }

  /// <summary>
  /// Styles are only applied on start inside the level editor; elsewhere nothing is applied here.
  /// </summary>
  private void Start()
  {
    if (!Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
      return;
    this.SetByIndex(this._settingIndex);
  }

  private void SetByIndex(int index)
  {
    // Out-of-range indices on either side are logged and clamped: -2 becomes 0, and 7 with five
    // styles becomes 4.
    if (index < 0 || index >= this._settings.Length)
    {
      int newIndex = Mathf.Clamp(index, 0, this._settings.Length - 1);
        GDbg.DebugLogError(
        $"LevelEditorStringParameter setting invalid index for '{this.name}'. Attempting to set to {index}, will set to {newIndex} instead.",
        this);
      index = newIndex;
    }
    this._settingIndex = index;
    LevelEditorStyleParameter.StyleSetting setting = this._settings[this._settingIndex];
    for (int index1 = 0; index1 < setting.Definition.Length; ++index1)
    {
      LevelEditorStyleParameter.RendererStyleDefinition def = setting.Definition[index1];
      if (def.renderer.IsNotNull() && def.materials.IsNotNull())
      {
        // Assigning sharedMaterials replaces the renderer's whole material array without creating
        // per-renderer material copies.
        def.renderer.sharedMaterials = setting.Definition[index1].materials;
        // The texture taken is the one at this definition's position in the list, and it is
        // applied to the material slot with that same number.
        if (def.textures != null && def.textures.Length > index1)
          LevelEditorStyleParameter.ApplyNewTexture(def.renderer, index1, def.textures[index1]);
      }
    }
  }

  public static void ApplyNewTexture(
    Renderer r,
    int materialIndex,
    LevelEditorStyleParameter.TextureDefinition tex)
  {
    if (!r.IsNotNull() || !tex.texture.IsNotNull())
      return;
    MaterialPropertyBlock properties = new MaterialPropertyBlock();
    // The existing block for that slot is read first, so other per-renderer overrides on it
    // survive and only the named texture property is replaced.
    r.GetPropertyBlock(properties, materialIndex);
    properties.SetTexture(Shader.PropertyToID(tex.textureName), tex.texture);
    r.SetPropertyBlock(properties, materialIndex);
  }

  public override void Read(UGCObjectDataSchema schema)
  {
    int? styleParam = schema.StyleParam;
    // With no saved style, the current index is kept.
    if (!styleParam.HasValue)
      return;
    this._settingIndex = styleParam.Value;
    this.SetByIndex(this._settingIndex);
  }

  public override void Write(UGCObjectDataSchema schema)
  {
    schema.StyleParam = new int?(this._settingIndex);
  }

  public void CopyFromComponent(LevelEditorPlaceableObject originalObject)
  {
    LevelEditorStyleParameter component = originalObject.GetComponent<LevelEditorStyleParameter>();
    if (component.IsNull())
      GDbg.DebugLogError("Failed to copy LevelEditorStyleParameter" + this);
    this.SetByIndex(component._settingIndex);
  }

  public override void CopyActiveParameters(LevelEditorPlaceableObject originalObject)
  {
    this.CopyFromComponent(originalObject);
  }

  public override LevelEditorParameterMenuViewModel.ParameterMenuNodeEntry[] CreateParameterEntries(
    LevelEditorPlaceableObject obj)
  {
    Sprite[] sprites = new Sprite[this._settings.Length];
    for (int index = 0; index < sprites.Length; ++index)
      sprites[index] = this._settings[index].Thumbnail;
    // Choices are shown as thumbnails in setting order. A pick goes through the SettingIndex
    // setter and so straight into SetByIndex.
    return ParameterUtils.CreateSingleBitmapEntryArray(this.EditorNameID, this._settingIndex, sprites, ParameterWrapMode.Wrap, (ParameterChangedIndex) (index => this.SettingIndex = index));
  }
}
