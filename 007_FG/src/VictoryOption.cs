/*
 * Victory emote in the cosmetics_punchlines CMS group whose animation clip loads on demand.
 * LoadAsync fills loadedClip through AddressableAssetManager, Unload releases the clip reference
 * and clears it, and IsLoaded defers to LoadableAssetManager. The asset also carries a prop prefab
 * reference, an audio event name and the start and end offsets used for animation previews.
 * Equipping stores it as the selection's victory pose.
 */
using System.Collections;
using FG.Common;
using FG.Common.Loadables;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;

[CreateAssetMenu(fileName = "VictoryOption", menuName = "Fall Guys/CharacterCustomisation/VictoryOption", order = 3)]
public class VictoryOption : ItemDefinitionSO, IAddressableLoadableAsset
{
    public AssetReference clipAssetRef;

    [HideInInspector]
    public AnimationClip loadedClip;

    [Tooltip("Animation prop for the victory scene")]
    public AssetReference AnimationPrefabRef;

    [AudioEvent]
    public string AudioEvent;

    [Tooltip("For Animation previews, set the start time in seconds")]
    public float AnimationPreviewStartDelay;
    [Tooltip("For Animation previews, set the end time offset, NOTE: Do not set to more then the animation length + AnimationPreviewStartDelay")]
    public float AnimationPreviewEndDelay;

    public override string CMSGroupID => "cosmetics_punchlines";
    public override bool IsEquippable => true;
    public override ItemType ItemType => ItemType.Emote;

    #region IAddressableLoadableAsset
    public string Name => name;
    /// <summary>
    /// Reports not loaded when there is no LoadableAssetManager instance.
    /// </summary>
    public bool IsLoaded => Singleton<LoadableAssetManager>.Instance
        ? Singleton<LoadableAssetManager>.Instance.IsAssetLoaded(this)
        : false;

    public override bool TryEquipItem(CustomisationSelections selections)
    {
        selections.VictoryPoseOption = this;
        return true;
    }

    public IEnumerator LoadAsync()
    {
        yield return Singleton<AddressableAssetManager>.Instance.LoadAssetAsync<AnimationClip>(clipAssetRef, x => loadedClip = x);
    }

    public void LoadBlocking()
    {
        // Only asynchronous loading is offered; a blocking load always throws.
        throw new System.NotSupportedException();
    }

    public void Unload()
    {
        Singleton<AddressableAssetManager>.Instance.Release(clipAssetRef);
        loadedClip = null;
    }
    #endregion
}
