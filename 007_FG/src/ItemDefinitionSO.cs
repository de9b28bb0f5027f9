/*
 * ScriptableObject base for item definitions whose menu sprite lives in an addressable sprite
 * atlas. GetMenuDisplaySpriteWhenReady cancels any pending request from the same owner, then
 * either enqueues an atlas load with LoadableAssetManager or reads the sprite straight from the
 * already loaded atlas. Either way it finally hands the caller the sprite together with a
 * LoadableReference tied to that owner. The atlas wrapper and the sprite taken from it are created
 * lazily and shared by every caller. CMS data is attached afterwards through SetCMSData and drives
 * the display name and the customiser sort order.
 */
using System;
using FG.Common;
using FG.Common.CMS;
using FG.Common.Loadables;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;

public abstract class ItemDefinitionSO : ScriptableObject, IItemDefinition, IComparable<ItemDefinitionSO>
{
    // INIT
    [SerializeField]
    protected string _itemId;
    /// <summary>
    /// Sprite read from the atlas on first use in play mode, reused afterwards, and destroyed by
    /// UnloadCachedSprite.
    /// </summary>
    private Sprite _cachedSprite;

    // CMS
    public abstract string CMSGroupID { get; }
    /// <summary>
    /// With an empty serialized id the asset name is used, so an asset named "Hat" with no _itemId
    /// has ItemId "Hat".
    /// </summary>
    public string ItemId => String.IsNullOrEmpty(_itemId) ? name : _itemId;
    public string FullItemId => $"{CMSGroupID}.{ItemId}";

    // FUNCTIONALITY
    public abstract bool IsEquippable { get; }
    public abstract ItemType ItemType { get; }
    public abstract bool TryEquipItem(CustomisationSelections selections);

    // DATA
    public CMSItemDefinition CMSData { get; private set; }
    /// <summary>
    /// Before CMS data arrives the asset name is shown between underscores, e.g. "_Hat_".
    /// </summary>
    public string DisplayName => CMSData?.Name ?? $"_{name}_";
    public AssetReferenceAtlasedSprite menuDisplaySpriteAtlasReference;
    public AssetReferenceSprite menuDisplaySpriteReference;
    [SerializeField]
    protected bool _overrideDisplaySpriteWithDlc = false;
    public bool OverrideDisplaySpriteWithDlc => _overrideDisplaySpriteWithDlc;

    // DISPLAY
    public SpriteAtlasLoadableAsset AtlasLoadableAsset
    {
        get
        {
            // Built once from the atlas reference and reused, so every caller sees the same load
            // state.
            if (_spriteAtlasLoadableAsset == null)
            {
                _spriteAtlasLoadableAsset = new SpriteAtlasLoadableAsset(menuDisplaySpriteAtlasReference);
            }
            return _spriteAtlasLoadableAsset;
        }
    }
    /// <summary>
    /// Checks only the sprite reference; MenuDisplaySpriteReferencesAreValid also checks the atlas
    /// reference.
    /// </summary>
    public bool HasLoadableDisplaySprite => menuDisplaySpriteReference.RuntimeKeyIsValid();
    private Sprite MenuDisplaySprite
    {
        get
        {
            if (!Application.isPlaying)
            {
                // The sprite can only be read in play mode, so any editor-time access throws.
                throw new Exception("Can't call this functionality in EditMode");
            }
            if (_cachedSprite == null)
            {
                // Looks the sprite up inside the atlas by the sprite reference's sub-object name,
                // so the atlas must already be loaded; callers check IsLoaded or wait for the load
                // callback first.
                _cachedSprite = AtlasLoadableAsset.GetSprite(menuDisplaySpriteReference.SubObjectName);
            }
            return _cachedSprite;
        }
    }

    private SpriteAtlasLoadableAsset _spriteAtlasLoadableAsset;

    public bool MenuDisplaySpriteReferencesAreValid()
    {
        return menuDisplaySpriteAtlasReference.RuntimeKeyIsValid()
            && menuDisplaySpriteReference.RuntimeKeyIsValid();
    }

    public void GetMenuDisplaySpriteWhenReady(UnityEngine.Object owner, Action<Sprite, LoadableReference?> whenSpriteIsReady)
    {
        // Cancels an earlier pending sprite request from this owner for this item before a new one
        // is issued.
        LoadableAssetQueries.CancelMenuDisplaySpriteRequestOwnedBy(owner, this);

        if (MenuDisplaySpriteReferencesAreValid())
        {
            if (!AtlasLoadableAsset.IsLoaded)
            {
                // The lambda captures owner and callback so that, once the atlas finishes loading,
                // the same reference-and-callback path as the loaded case runs.
                RequestMenuDisplaySprite(owner, loadedSprite => OnMenuDisplaySpriteIsReady(owner, whenSpriteIsReady, AtlasLoadableAsset, loadedSprite));
            }
            else
            {
                OnMenuDisplaySpriteIsReady(owner, whenSpriteIsReady, AtlasLoadableAsset, MenuDisplaySprite);
            }
        }
        else
        {
            // With an invalid atlas or sprite reference the callback still runs, with a null
            // sprite and no reference.
            OnMenuDisplaySpriteIsReady(owner, whenSpriteIsReady, null, null);
        }
    }

    private void RequestMenuDisplaySprite(UnityEngine.Object owner, Action<Sprite> callback)
    {
        var request = new GenericLoadAssetRequest(owner, AtlasLoadableAsset,
            (loadableAsset) =>
            {
                // On a failed load the error is logged and the callback is not invoked, so the
                // caller gets no reply.
                if (!loadableAsset.IsLoaded)
                {
                    Debug.LogError($"Failed to load menu sprite for {owner.name}");
                    return;
                }

                callback?.Invoke(MenuDisplaySprite);
            });
        
        Singleton<LoadableAssetManager>.Instance.EnqueueRequest(request);
    }

    private static void OnMenuDisplaySpriteIsReady(UnityEngine.Object owner, Action<Sprite, LoadableReference?> onLoadedSprite, ILoadableAsset loadableAsset, Sprite loadedSprite)
    {
        LoadableReference? loadableReference = null;
        if (loadableAsset != null)
        {
            loadableReference = new LoadableReference(owner, loadableAsset);
            // The reference is registered only when the manager exists, but it is passed to the
            // callback either way.
            if (Singleton<LoadableAssetManager>.HasInstance)
            {
                Singleton<LoadableAssetManager>.Instance.AddLoadableReference(loadableReference.Value);
            }
        }

        onLoadedSprite?.Invoke(loadedSprite, loadableReference);
    }
    #region CMSImplementation

    public void SetCMSData(CMSItemDefinition cmsData)
    {
        CMSData = cmsData;
    }

    public int CompareTo(ItemDefinitionSO other)
    {
        // Missing CMS data on either side makes the two items compare equal instead of throwing.
        if (other == null || CMSData == null || other.CMSData == null)
        {
            return 0;
        }

        // If we want to put all All* items first:
        bool thisIsFirst = IsFirstInCustomiserOrder(this);
        bool otherIsFirst = IsFirstInCustomiserOrder(other);
        // Items listed in CustomiserFirstItems sort ahead of unlisted ones: if only this item is
        // listed the result is -1, if only the other one is, 1.
        if (thisIsFirst && !otherIsFirst)
        {
            return -1;
        }
        if (otherIsFirst && !thisIsFirst)
        {
            return 1;
        }
        else
        {
            // Sort by name    
            if (CMSData.Name != null && other.CMSData.Name != null)
            {
                // Two listed items, or two unlisted ones, fall through to a culture-aware,
                // case-insensitive comparison of their name text.
                return string.Compare(CMSData.Name.Text, other.CMSData.Name.Text, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        return 0;
    }

    public bool IsFirstInCustomiserOrder(ItemDefinitionSO item)
    {
        // Reads the global CMS loader and item.CMSData.Id, so CMS must be loaded and the item's
        // CMS data set; CompareTo checks the latter before calling.
        return CMSLoader.Instance.CMSData.CustomiserFirstItems.ContainsKey(item.CMSData.Id);
    }

    public void UnloadCachedSprite()
    {
        GDbg.DebugLog($"[{nameof(ItemDefinitionSO)}.{nameof(UnloadCachedSprite)}] Unloading {DisplayName}");
        // After this the next MenuDisplaySprite read fetches the sprite from the atlas again.
        Destroy(_cachedSprite);
        _cachedSprite = null;
    }
    #endregion
}
