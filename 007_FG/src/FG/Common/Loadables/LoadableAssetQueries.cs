/*
 * Static helpers that remove an owner's pending load requests from the manager's queue so those
 * requests are never completed. Each helper does nothing if no asset manager exists. Otherwise it
 * passes CancelRequests a predicate that first rejects requests from other owners, then selects by
 * request type and option. Variants that take an option keep the request for that option and drop
 * the rest, so the given option can still load.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Loadables
{
    public static class LoadableAssetQueries
    {
        /// <summary>
        /// Drops every skin pattern request of this owner, whatever its option.
        /// </summary>
        public static void CancelSkinPatternRequestsOwnedBy(UnityEngine.Object owner)
        {
            if (!Singleton<LoadableAssetManager>.HasInstance)
                return;
                
            Singleton<LoadableAssetManager>.Instance.CancelRequests((request) =>
            {
                if (request.Owner != owner)
                    return false;
    
                return request is CustomisationManager.LoadSkinPatternAssetRequest;
            });
        }

        public static void CancelSkinPatternRequestsOwnedBy(UnityEngine.Object owner, SkinPatternOption skinPatternOption)
        {
            if (!Singleton<LoadableAssetManager>.HasInstance)
                return;

            Singleton<LoadableAssetManager>.Instance.CancelRequests((request) =>
            {
                if (request.Owner != owner)
                    return false;
    
                var skinPatternRequest = request as CustomisationManager.LoadSkinPatternAssetRequest;
                // Keeps the request for the given option. For example, with requests for options A
                // and B pending and B passed, only A's request is dropped.
                return skinPatternRequest != null && skinPatternRequest.Option != skinPatternOption;
            });
        }
        
        /// <summary>
        /// Drops all of the owner's costume requests of this costume type, whatever their option.
        /// </summary>
        public static void CancelCostumeRequestsOwnedBy(UnityEngine.Object owner, CostumeType costumeType)
        {
            if (!Singleton<LoadableAssetManager>.HasInstance)
                return;

            Singleton<LoadableAssetManager>.Instance.CancelRequests((request) =>
            {
                if (request.Owner != owner)
                    return false;
                
                var costumeRequest = request as CustomisationManager.LoadCostumeAssetRequest;
                return costumeRequest != null && costumeRequest.Option.CostumeType == costumeType;
            });
        }

        /// <summary>
        /// Drops every victory request of this owner.
        /// </summary>
        public static void CancelVictoryRequestsOwnedBy(UnityEngine.Object owner)
        {
            if (!Singleton<LoadableAssetManager>.HasInstance)
                return;

            Singleton<LoadableAssetManager>.Instance.CancelRequests((request) =>
            {
                if (request.Owner != owner)
                    return false;
                
                return request is CustomisationManager.LoadVictoryAssetRequest;
            });
        }
        
        public static void CancelVictoryRequestsOwnedBy(UnityEngine.Object owner, VictoryOption victoryOption)
        {
            if (!Singleton<LoadableAssetManager>.HasInstance)
                return;

            Singleton<LoadableAssetManager>.Instance.CancelRequests((request) =>
            {
                if (request.Owner != owner)
                    return false;
                
                var victoryRequest = request as CustomisationManager.LoadVictoryAssetRequest;
                return victoryRequest != null && victoryRequest.Option != victoryOption;
            });
        }
        
        public static void CancelCostumeRequestsOwnedBy(UnityEngine.Object owner, CostumeOption costumeOption)
        {
            if (!Singleton<LoadableAssetManager>.HasInstance)
                return;

            Singleton<LoadableAssetManager>.Instance.CancelRequests((request) =>
            {
                if (request.Owner != owner)
                    return false;
                
                var costumeRequest = request as CustomisationManager.LoadCostumeAssetRequest;
                // Narrower than the costume-type overload: only requests of the same costume type
                // with a different option are dropped, so requests for other costume types remain.
                return costumeRequest != null && costumeRequest.Option != costumeOption && costumeRequest.Option.CostumeType == costumeOption.CostumeType;
            });
        }

        public static void CancelMenuDisplaySpriteRequestOwnedBy(UnityEngine.Object owner, ItemDefinitionSO itemDefinition)
        {
            if (!Singleton<LoadableAssetManager>.HasInstance)
                return;

            Singleton<LoadableAssetManager>.Instance.CancelRequests((request) =>
            {
                if (request.Owner != owner)
                    return false;

                bool isRequestGeneric = request is GenericLoadAssetRequest;
                // Matches any GenericLoadAssetRequest from this owner whose asset differs from the
                // item's atlas asset, whatever that asset is, so only the request for the atlas
                // stays pending.
                bool isNotTheTargetedItemIcon = !request.LoadableAsset.Equals(itemDefinition.AtlasLoadableAsset);
                return isRequestGeneric && isNotTheTargetedItemIcon;
            });
        }
        
        public static void CancelCollectableIconRequestOwnedBy(UnityEngine.Object owner, LiveOps.Collections.CollectableSOEntry collectableEntry)
        {
            if (!Singleton<LoadableAssetManager>.HasInstance)
                return;

            Singleton<LoadableAssetManager>.Instance.CancelRequests((request) =>
            {
                if (request.Owner != owner)
                    return false;

                bool isRequestGeneric = request is GenericLoadAssetRequest;
                // Same rule as the menu sprite helper, but the asset kept is the collectable's
                // icon.
                bool isNotTheTargetedCollectable = !request.LoadableAsset.Equals(collectableEntry.SpriteIconLoadableAsset);
                return isRequestGeneric && isNotTheTargetedCollectable;
            });
        }
    }
}
