/*
 * Value type that pairs an owner object with a loaded asset. The manager stores these per asset
 * and removes them by equality, so two references are equal when their owners and their assets are
 * both equal.
 */
using System;

using UnityEngine;

namespace FG.Common.Loadables
{
    public struct LoadableReference : IEquatable<LoadableReference>
    {
        public UnityEngine.Object Owner { get; }
        public ILoadableAsset Asset { get; }

        public LoadableReference(UnityEngine.Object owner, ILoadableAsset asset)
        {
            Owner = owner;
            Asset = asset;
        }

        public override string ToString()
        {
            // Falls back to the type name when no asset is set.
            return Asset?.Name ?? base.ToString();
        }

        public bool Equals(LoadableReference other)
        {
            return Equals(Owner, other.Owner) && Equals(Asset, other.Asset);
        }

        public override bool Equals(object obj)
        {
            return obj is LoadableReference other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines both hashes, counting a null side as 0; unchecked lets the multiply by
                // 397 wrap on overflow instead of throwing.
                return ((Owner != null ? Owner.GetHashCode() : 0) * 397) ^ (Asset != null ? Asset.GetHashCode() : 0);
            }
        }

        public static bool operator ==(LoadableReference left, LoadableReference right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(LoadableReference left, LoadableReference right)
        {
            return !left.Equals(right);
        }
    }
}
