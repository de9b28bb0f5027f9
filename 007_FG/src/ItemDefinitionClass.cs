/*
 * Plain-class base for item definitions whose identity and display name come only from CMS data:
 * SetCMSData copies the id and name, and FullItemId joins the subclass group id with that id. It
 * has no display sprite, so GetMenuDisplaySpriteWhenReady answers at once with a null sprite and
 * no loadable reference.
 */
using System;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Loadables;
using UnityEngine;

public abstract class ItemDefinitionClass : IItemDefinition
{
    // CMS
    public abstract string CMSGroupID { get; }
    public string ItemId { get; private set; }
    /// <summary>
    /// Until SetCMSData runs, ItemId is null, so a group "cosmetics_nicknames" gives
    /// "cosmetics_nicknames." and after id "abc" gives "cosmetics_nicknames.abc".
    /// </summary>
    public string FullItemId => $"{CMSGroupID}.{ItemId}";
    public CMSItemDefinition CMSData { get; private set; }

    // DATA
    public string DisplayName { get; private set; }

    // DISPLAY
    public SpriteAtlasLoadableAsset AtlasLoadableAsset => null;
    public bool HasLoadableDisplaySprite => false;
    private Sprite MenuDisplaySprite => null;

    // FUNCTIONALITY
    public abstract bool IsEquippable { get; }
    public abstract ItemType ItemType { get; }

    public void SetCMSData(CMSItemDefinition value)
    {
        CMSData = value;
        // value is dereferenced directly here, so a null argument throws.
        ItemId = value.Id;
        DisplayName = CMSData.Name;
    }

    public void GetMenuDisplaySpriteWhenReady(UnityEngine.Object owner, Action<Sprite, LoadableReference?> whenSpriteIsReady)
    {
        if (whenSpriteIsReady == null)
        {
            return;
        }

        whenSpriteIsReady(MenuDisplaySprite, null);
    }

    public abstract bool TryEquipItem(CustomisationSelections selections);
}
