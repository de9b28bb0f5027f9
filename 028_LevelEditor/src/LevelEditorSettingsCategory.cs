using System;
using UnityEngine;

// All settings revolving around LevelObject Tags
[System.Serializable] public struct CategoryVisualData
{
    public LevelEditorPlaceableObject.Category[] Categories;
    /// <summary>
    /// Hidden in the Inspector because it is set at runtime.
    /// </summary>
    [HideInInspector] public int ListIndex;
    
    public Sprite Icon;             // Icon representing the category tag list
    public string LocTag;           // Category title for the tab
    /// <summary>
    /// Width over height of the icon.
    /// </summary>
    public float IconAspectRatio;
}

/// <summary>
/// Settings page data
/// </summary>
public struct LevelEditorSettingPageData
{
    public string LevelName;
    public string LevelDescription;
    public Texture LevelImage;
    public bool LevelSaved;
    public bool CanPublish;
    public LevelEditor_LevelBrowserTileTagViewModel.TileTagData[] TileTags;
    public bool SeenSettingsPrompt; // if the user has seen the settings c pad info prompt
}
