using System;
using System.Collections.Generic;

namespace MIVAREX.Utility
{
    /// <summary>
    /// A pool whose item type is not known to the caller; items go back through Deallocate.
    /// </summary>
    public interface IPool
    {
        void Deallocate(object instance);
    }

    /// <summary>
    /// Keeps returned objects for reuse. A reused object goes through Refurbish before it is handed
    /// out again; new ones come from the given factory, or the default constructor when none.
    /// </summary>
    public class ObjectPool<T> : IPool where T : class, new()
    {
        private readonly Stack<T> _free = new Stack<T>();
        private readonly Func<T> _create;

        public ObjectPool(int preallocateCount, Func<T> create)
        {
            _create = create;
            for (int i = 0; i < preallocateCount; i++)
            {
                _free.Push(Create());
            }
        }

        public T Allocate()
        {
            if (_free.Count == 0)
            {
                return Create();
            }

            T instance = _free.Pop();
            Refurbish(instance);
            return instance;
        }

        public void Deallocate(T instance)
        {
            _free.Push(instance);
        }

        void IPool.Deallocate(object instance) => Deallocate((T)instance);

        protected virtual void Refurbish(T obj)
        {
        }

        private T Create() => _create != null ? _create() : new T();
    }
}
