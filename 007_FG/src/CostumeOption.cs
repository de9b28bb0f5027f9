/*
 * A ScriptableObject costume definition that works out its content group from CostumeType and
 * equips itself into the matching top, bottom or full slot. It loads its prefabs, mask texture,
 * LOD meshes and optional poly-optimisation data through addressables. Loading works only as a
 * coroutine: LoadAsync starts every request together and fills the read-only properties from
 * callbacks, while Unload releases the references and clears those properties. The customisation
 * manager's OPT setting picks which LOD prefab is loaded. The platform manager's poly-count flag
 * is read on both load and unload to decide whether the optimisation data is handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Loadables;
using Rennelor.Pooling;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;

[CreateAssetMenu(fileName = "CostumeObject", menuName = "Fall Guys/CharacterCustomisation/CostumeOption", order = 1)]
public class CostumeOption : ItemDefinitionSO, IAddressableLoadableAsset
{
    public CostumeType CostumeType;

    [Header("Addressables")] public AssetReference costumePrefabReference;
    public AssetReference teamCostumePrefabReference;
    public AssetReference costumeMaskReference;
    public AssetReference lodMeshesPrefabReference;
    public AssetReference lodMeshesOPTPrefabReference;
    public AssetReference optimisationDataReference; // Used to optimise poly count on platforms that ask for it.

    public override string CMSGroupID
    {
        get
        {
            // Any CostumeType other than the three handled values yields an empty group ID.
            switch (CostumeType)
            {
                case CostumeType.Bottom:
                    return "costumes_lower";
                case CostumeType.Top:
                    return "costumes_upper";
                case CostumeType.Full:
                    return "costumes_monolithic";
                default:
                    return string.Empty;
            }
        }
    }

    public override bool IsEquippable => true;

    public override ItemType ItemType => ItemType.Costume;

    /// <summary>
    /// This is a case-sensitive substring test, so any item ID that contains "none" anywhere counts
    /// as the empty costume.
    /// </summary>
    public bool IsNoneCostume => ItemId.Contains("none");

    public GameObject CostumePrefab { get; private set; }

    public GameObject TeamCostumePrefab { get; private set; }

    public Texture CostumeMask { get; private set; }

    public GameObject LodMeshesPrefab { get; private set; }

    public CharacterPolyOptimisationData OptimisationData { get; private set; }

    /// <summary>
    /// Determine whether this costume should show in the Customiser.
    /// </summary>
    public bool ShowInCustomiser = true;

    public string Name => name;

    public bool IsLoaded
    {
        get
        {
            // Reports not loaded when the asset manager singleton is absent, instead of
            // dereferencing it.
            if (Singleton<LoadableAssetManager>.Instance)
                return Singleton<LoadableAssetManager>.Instance.IsAssetLoaded(this);
            return false;
        }
    }

    IEnumerator IAddressableLoadableAsset.LoadAsync()
    {
        var assetManager = Singleton<AddressableAssetManager>.Instance;
        // The list comes from a pool and goes back to it after the wait; at most five routines are
        // added to it.
        var parallelRoutines = FreeList.Instance.GetList<IEnumerator>(8);

        // Each callback assigns its property, so a property stays null until its own load
        // completes.
        parallelRoutines.Add(assetManager.LoadAssetAsync<GameObject>(costumePrefabReference, x => CostumePrefab = x));
        parallelRoutines.Add(assetManager.LoadAssetAsync<GameObject>(teamCostumePrefabReference, x => TeamCostumePrefab = x));
        parallelRoutines.Add(assetManager.LoadAssetAsync<Texture>(costumeMaskReference, x => CostumeMask = x));

        // With OPT customisations on, the OPT LOD prefab is used when its reference is set and has
        // a valid runtime key. Otherwise the standard LOD prefab is loaded into the same property.
        if (Singleton<CustomisationManager>.Instance.UseOPTCustomisations)
        {
            if (lodMeshesOPTPrefabReference != null && lodMeshesOPTPrefabReference.RuntimeKeyIsValid())
            {
                parallelRoutines.Add(assetManager.LoadAssetAsync<GameObject>(lodMeshesOPTPrefabReference, x => LodMeshesPrefab = x));
            }
            else
            {
                parallelRoutines.Add(assetManager.LoadAssetAsync<GameObject>(lodMeshesPrefabReference, x => LodMeshesPrefab = x));
            }
        }
        else
        {
            parallelRoutines.Add(assetManager.LoadAssetAsync<GameObject>(lodMeshesPrefabReference, x => LodMeshesPrefab = x));
        }

        // Optimisation data is requested only when the platform asks for reduced character poly
        // counts; otherwise OptimisationData stays null.
        if (Singleton<PlatformManager>.Instance.GetOptimiseCharacterPolyCount())
            parallelRoutines.Add(assetManager.LoadAssetAsync<CharacterPolyOptimisationData>(optimisationDataReference, x => OptimisationData = x));

        // Yields a WaitForAll over the queued routines and only afterwards hands the list back to
        // the pool.
        yield return new WaitForAll(parallelRoutines);

        FreeList.Instance.Return(parallelRoutines);
    }

    void IAddressableLoadableAsset.LoadBlocking()
    {
        // Only asynchronous loading is supported, so callers must go through LoadAsync.
        throw new NotSupportedException();
    }

    void IAddressableLoadableAsset.Unload()
    {
        // Both LOD references are released whichever one was loaded.
        Singleton<AddressableAssetManager>.Instance.Release(costumePrefabReference);
        Singleton<AddressableAssetManager>.Instance.Release(teamCostumePrefabReference);
        Singleton<AddressableAssetManager>.Instance.Release(costumeMaskReference);
        Singleton<AddressableAssetManager>.Instance.Release(lodMeshesPrefabReference);
        Singleton<AddressableAssetManager>.Instance.Release(lodMeshesOPTPrefabReference);
        // Uses the same platform check as LoadAsync, so this reference is released only when the
        // platform flag is set.
        if (Singleton<PlatformManager>.Instance.GetOptimiseCharacterPolyCount())
            Singleton<AddressableAssetManager>.Instance.Release(optimisationDataReference);

        // Clearing the properties after release means readers get null rather than released
        // assets.
        CostumePrefab = null;
        TeamCostumePrefab = null;
        CostumeMask = null;
        LodMeshesPrefab = null;
        OptimisationData = null;
    }

    public override bool TryEquipItem(CustomisationSelections selections)
    {
        // A costume of any other type sets no slot but still reports success.
        if (CostumeType == CostumeType.Bottom)
        {
            selections.CostumeBottomOption = this;
        }
        else if (CostumeType == CostumeType.Top)
        {
            selections.CostumeTopOption = this;
        }
        else if (CostumeType == CostumeType.Full)
        {
            selections.CostumeFullOption = this;
        }
        return true;
    }
}
