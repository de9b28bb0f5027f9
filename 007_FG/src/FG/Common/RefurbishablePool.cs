/*
 * Pools IRefurbishable class instances, and its Refurbish override forwards to the object's own
 * Refurbish so each object resets itself.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public class RefurbishablePool<T> : ObjectPool<T> where T : class, IRefurbishable, new()
    {
        public RefurbishablePool(int preallocateCount = 0) : base(preallocateCount, null)
        {
        }

        protected override void Refurbish(T newObj)
        {
            newObj.Refurbish();
        }
    }
    
}
