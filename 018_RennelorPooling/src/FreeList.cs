/*
 * Recycles objects and lists to cut allocations. FreeList keeps one ObjectPool per type argument,
 * created on first request. GetList and Return reach the same pool through List<TElement> or
 * TObject, so a returned list is handed out again by GetList for that element type. Returned
 * objects are reset and pushed on a stack; GetList pops the latest one or allocates.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rennelor.Pooling {
    public class FreeList : IFreeList {
        public static IFreeList Instance {
            get {
                // The shared instance is created on first access and reused afterwards.
                return _instance ?? (_instance = new FreeList());
            }
        }

        private static IFreeList _instance;

        private Dictionary<Type, IObjectPool> _freeList = new Dictionary<Type, IObjectPool>(32);
        private Dictionary<int, IArrayPool> _arrayFreeList = new Dictionary<int, IArrayPool>(32);

        public List<TElement> GetList<TElement>(int minimumCapacity) {
            IObjectPool listPool = GetPool<List<TElement>>();
            return listPool.GetListFromPool<TElement>(minimumCapacity);
        }

        public void Return<TObject>(TObject obj) where TObject : class, new() {
            // Null is ignored, so no null is ever pushed onto a pool.
            if (obj == null) {
                return;
            }

            IObjectPool objectPool = GetPool<TObject>();
            objectPool.ReturnObjectToPool(obj);
        }

        private IObjectPool GetPool<TObject>() where TObject : class, new() {
            Type type = typeof(TObject);
            IObjectPool listPool;
            // Pools are keyed by the exact type argument, so List<int> and List<long> get separate
            // pools.
            if (!_freeList.TryGetValue(type, out listPool)) {
                listPool = new ObjectPool();
                _freeList.Add(type, listPool);
            }
            return listPool;
        }
    }

    public class ObjectPool : IObjectPool {
        private Stack<System.Object> _objectPool = new Stack<System.Object>(8);

        public void ReturnObjectToPool<TObject>(TObject obj) where TObject : class, new() {
            // IPooledObject takes precedence: such an object resets itself and is not cleared as a
            // list or dictionary even if it is one.
            IPooledObject pooledObj = obj as IPooledObject;
            if (pooledObj != null) {
                pooledObj.OnAddedToPool();
            } else {
                IList list = obj as IList;
                if (list != null) {
                    list.Clear();
                } else {
                    IDictionary dict = obj as IDictionary;
                    if (dict != null) {
                        dict.Clear();
                    }
                }
            }
            _objectPool.Push(obj);
        }

        public List<TElement> GetListFromPool<TElement>(int minimumCapacity) {
            if (_objectPool.Count > 0) {
                List<TElement> element = _objectPool.Pop() as List<TElement>;
                // Capacity only grows: a pooled list with capacity 4 asked for 16 is raised to 16,
                // while one with capacity 32 keeps 32.
                if (element != null && element.Capacity < minimumCapacity) {
                    element.Capacity = minimumCapacity;
                }
                return element;
            } else {
                return new List<TElement>(minimumCapacity);
            }
        }
    }

    public interface IPooledObject {
        void OnAddedToPool();
    }

    public interface IFreeList {
        List<TElement> GetList<TElement>(int minimumCapacity);
        void Return<TObject>(TObject obj) where TObject : class, new();

    }

    public interface IObjectPool {
        List<TElement> GetListFromPool<TElement>(int minimumCapacity);
        void ReturnObjectToPool<TObject>(TObject obj) where TObject : class, new();
    }
}
