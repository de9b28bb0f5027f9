/*
 * Costume pattern cosmetic that is also a loadable asset: LoadAsync fetches the pattern texture
 * through AddressableAssetManager into PatternTexture, and Unload releases that reference and
 * clears the texture. IsLoaded asks LoadableAssetManager rather than checking the texture.
 * Equipping stores this asset as the selection's pattern.
 */
using System.Collections;
using FG.Common;
using FG.Common.Loadables;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;

[CreateAssetMenu(fileName = "SkinPattern", menuName = "Fall Guys/CharacterCustomisation/SkinPatternOption", order = 2)]
public class SkinPatternOption : ItemDefinitionSO, IAddressableLoadableAsset
{
    [Header("Addressables")]
    public AssetReference patternTextureReference;
    public Texture PatternTexture { get; private set; }
    //Not shown in the Inspector because we set it in code.

    public override string CMSGroupID => "costumes_patterns";
    public override bool IsEquippable => true;
    public override ItemType ItemType => ItemType.Costume;

    public override bool TryEquipItem(CustomisationSelections selections)
    {
        selections.PatternOption = this;
        return true;
    }

    #region IAddressableLoadableAsset

    public string Name => name;
    /// <summary>
    /// Reports not loaded when there is no LoadableAssetManager instance.
    /// </summary>
    public bool IsLoaded => Singleton<LoadableAssetManager>.Instance
        ? Singleton<LoadableAssetManager>.Instance.IsAssetLoaded(this)
        : false;

    IEnumerator IAddressableLoadableAsset.LoadAsync()
    {
        // The texture is assigned from the load callback, so PatternTexture stays null until
        // loading completes.
        yield return Singleton<AddressableAssetManager>.Instance.LoadAssetAsync<Texture>(patternTextureReference,
            x => PatternTexture = x);
    }

    public void LoadBlocking()
    {
        // Only asynchronous loading is offered; a blocking load always throws.
        throw new System.NotSupportedException();
    }

    void IAddressableLoadableAsset.Unload()
    {
        Singleton<AddressableAssetManager>.Instance.Release(patternTextureReference);
        PatternTexture = null;
    }
    #endregion
}
