using UnityEngine;

/// <summary>
/// The two indices select a category and an object inside ObjectLists.
/// </summary>
public struct CarrouselData
{
    public LevelEditorObjectList[] ObjectLists;
    public GameModeData GameMode;
    public CarrouselTabModel TabModel;
    public int SelectedCategoryIndex;
    public int SelectedObjectIndex;
}

/// <summary>
/// Type of item currently focused in a carrousel.
/// </summary>
public enum CarrouselItemType
{
    None,
    CarrouselItem,
    FolderItem
}
