/*
 * Wraps an AssetReference as a loadable asset whose object lives in AddressableAssetManager's
 * cache rather than on the instance. LoadAsync and Unload go through the manager's counted load
 * and release. LoadedAsset reads the cache by AssetGUID, and IsLoaded defers to the
 * LoadableAssetManager singleton. LoadedAsset, IsLoaded, Name and Unload throw outside play mode.
 * Two wrappers are equal only when they share both runtime type and AssetGUID.
 */
using System;
using System.Collections;
using FG.Common.Loadables;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace FG.Common.Loadables
{
    public class GenericAddressableLoadableAsset<T> : IEquatable<GenericAddressableLoadableAsset<T>>,
        IAddressableLoadableAsset where T : UnityEngine.Object
    {
        public AssetReference AssetRef { get; }

        public T LoadedAsset
        {
            get
            {
                if (!Application.isPlaying)
                {
                    throw new Exception("Can't call this functionality in EditMode");
                }
                
                // Yields null when the asset was never loaded, has been fully released, or is
                // cached as an object that is not a T.
                if (AddressableAssetManager.Instance.TryGetLoadedAsset(AssetRef, out T asset))
                {
                    return asset;
                }

                Debug.LogError("Trying to access a LoadedAsset which has either not been loaded or is no longer loaded");
                return null;
            }
        }

        public virtual string Name
        {
            get
            {
                if (IsLoaded)
                {
                    // Reads LoadedAsset up to twice, and each read is a separate cache lookup.
                    return LoadedAsset != null ? LoadedAsset.name : "Loadable Asset";
                }

                return "Loadable Asset";
            }
        }

        public virtual bool IsLoaded
        {
            get
            {
                if (!Application.isPlaying)
                {
                    throw new Exception("Can't call this functionality in EditMode");
                }

                // Without a LoadableAssetManager nothing counts as loaded, even when the manager's
                // cache holds the object.
                if (!Singleton<LoadableAssetManager>.HasInstance)
                {
                    return false;
                }

                return Singleton<LoadableAssetManager>.Instance.IsAssetLoaded(this);
            }
        }

        public GenericAddressableLoadableAsset(AssetReference assetReference)
        {
            AssetRef = assetReference;
        }

        public IEnumerator LoadAsync()
        {
            // Null assignment, so afterwards the object is reachable only through the manager's
            // cache.
            yield return AddressableAssetManager.Instance.LoadAssetAsync<T>(AssetRef, null);
        }

        public void LoadBlocking()
        {
            throw new NotSupportedException("Blocking load is not supported for this asset type");
        }

        public void Unload()
        {
            if (!Application.isPlaying)
            {
                throw new Exception("Can't call this functionality in EditMode");
            }
            
            // Lowers the manager's count for this GUID; the object itself is released after the
            // manager's delay.
            AddressableAssetManager.Instance.Release(AssetRef);
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as GenericAddressableLoadableAsset<T>);
        }

        public override int GetHashCode()
        {
            return AssetRef.AssetGUID.GetHashCode();
        }

        public bool Equals(GenericAddressableLoadableAsset<T> genericLoadableAsset)
        {
            if (ReferenceEquals(genericLoadableAsset, null))
            {
                return false;
            }

            if (ReferenceEquals(this, genericLoadableAsset))
            {
                return true;
            }

            // Exact type match, so a SpriteLoadableAsset never equals a plain
            // GenericAddressableLoadableAsset<Sprite> with the same GUID.
            if (GetType() != genericLoadableAsset.GetType())
            {
                return false;
            }

            return AssetRef.AssetGUID == genericLoadableAsset.AssetRef.AssetGUID;
        }

        public static bool operator !=(GenericAddressableLoadableAsset<T> lhs, GenericAddressableLoadableAsset<T> rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Null on the left equals only null; otherwise Equals decides.
        /// </summary>
        public static bool operator ==(GenericAddressableLoadableAsset<T> lhs, GenericAddressableLoadableAsset<T> rhs)
        {
            if (ReferenceEquals(lhs, null))
            {
                return ReferenceEquals(rhs, null);
            }

            return lhs.Equals(rhs);
        }
    }
}
