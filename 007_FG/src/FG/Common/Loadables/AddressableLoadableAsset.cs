/*
 * Wraps one Addressables address as a loadable asset whose handle and object live on the instance.
 * The instance loaders store their handle so that Unload can release it later. The static batch
 * loader resolves one location per address and loads them all in one operation. It then fills each
 * Asset and passes the batch handle to the assignment callback. Equality and hashing use only the
 * address.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace FG.Common.Loadables
{
    public class AddressableLoadableAsset : IAddressableLoadableAsset, IEquatable<AddressableLoadableAsset>
    {
        public readonly string assetAddress;

        /// <summary>
        /// Null until a load starts and again after Unload; nullable so that having no handle
        /// differs from holding a default handle.
        /// </summary>
        private AsyncOperationHandle<UnityEngine.Object>? _handle;
        
        public string Name => assetAddress;
        /// <summary>
        /// True once a load has finished, whatever its status.
        /// </summary>
        public bool IsLoaded => _handle.HasValue && _handle.Value.IsDone;

        public UnityEngine.Object Asset { get; private set; }
        
        public AddressableLoadableAsset(string assetAddress)
        {
            this.assetAddress = assetAddress ?? throw new ArgumentNullException(nameof(assetAddress));
        }

        /// <summary>
        /// Assets filled here keep a null handle, so IsLoaded stays false and Unload does nothing
        /// for them. The handle passed to assignment is what keeps them loaded, and releasing it is
        /// left to the code that receives it.
        /// </summary>
        public static IEnumerator LoadAsync(List<AddressableLoadableAsset> assetsToLoad, Action<AsyncOperationHandle<IList<UnityEngine.Object>>> assignment)
        {
            var paths = new List<string>(assetsToLoad.Count);
            for (var index = 0; index < assetsToLoad.Count; index++)
            {
                paths.Add(assetsToLoad[index].Name);
            }

            var locations = new List<IResourceLocation>(paths.Count);
            for (var index = 0; index < paths.Count; index++)
            {
                // Locations are looked up one address at a time; each lookup is awaited, and its
                // handle is released once the first location has been copied.
                var locationHandle = Addressables.LoadResourceLocationsAsync(paths[index], typeof(UnityEngine.Object));
                yield return locationHandle;
                locations.Add(locationHandle.Result[0]);
                Addressables.Release(locationHandle);
            }

            // Null per-asset callback; results come back only through the handle.
            var handle = Addressables.LoadAssetsAsync<UnityEngine.Object>(locations, null);
            yield return handle;

            for (var index = 0; index < assetsToLoad.Count; index++)
            {
                // One location per address keeps results in the same order and count as the
                // addresses. A missing address throws.
                assetsToLoad[index].Asset = handle.Result[index];
            }
            
            assignment.Invoke(handle);
        }
        
        public IEnumerator LoadAsync()
        {
            _handle = Addressables.LoadAssetAsync<UnityEngine.Object>(assetAddress);
            yield return _handle;

            Asset = _handle.Value.Result;
        }
        
        public void LoadBlocking()
        {
            _handle = Addressables.LoadAssetAsync<UnityEngine.Object>(assetAddress);
            // Blocks until the load finishes, then stores its result.
            Asset = _handle.Value.WaitForCompletion();
        }

        public void Unload()
        {
            // A load still in progress is not done yet, so Unload leaves it alone.
            if (IsLoaded)
            {
                Asset = null;
                Addressables.Release(_handle.Value);
                _handle = null;
            }
        }

        public void Dispose()
        {
            if (IsLoaded)
            {
                Unload();
            }
        }
        
        public bool Equals(AddressableLoadableAsset other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return assetAddress == other.assetAddress;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AddressableLoadableAsset) obj);
        }

        /// <summary>
        /// Matches Equals, which compares only the address.
        /// </summary>
        public override int GetHashCode()
        {
            return (assetAddress != null ? assetAddress.GetHashCode() : 0);
        }

        public static bool operator ==(AddressableLoadableAsset left, AddressableLoadableAsset right)
        {
            // object.Equals handles a null on either side and then calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(AddressableLoadableAsset left, AddressableLoadableAsset right)
        {
            return !Equals(left, right);
        }
    }
}
