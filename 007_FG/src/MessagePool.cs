/*
 * Keeps one RefurbishablePool per concrete GameMessageBase subclass, built at construction by
 * reflecting over loaded assemblies that are, or reference, the GameMessageBase assembly. Allocate
 * takes an instance from the pool for its type, creating an empty pool for types not seen before,
 * and Deallocate returns it; IsInMessagePool records which side an instance is on.
 * GameMessageBase.IsAllocatingThroughPool is raised around pool building and each allocation.
 * AllocateTemporary wraps a message in a handle whose Dispose returns it, for use in a using
 * block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class MessagePool
{
    Dictionary<Type, IPool> _subpools = new Dictionary<Type, IPool>();

    public MessagePool(int preallocateCount)
    {
        var poolGenericType = typeof(RefurbishablePool<>);
        // Stays raised while every subpool is built and preallocated, and is lowered once all
        // assemblies are scanned.
        GameMessageBase.IsAllocatingThroughPool = true;

        string gameMessageBaseAssemblyName = typeof(GameMessageBase).Assembly.GetName().Name;
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            // quickly ignore any assemblys not referencing GameMessageBase assembly
            if (!Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == gameMessageBaseAssemblyName) && assembly != typeof(GameMessageBase).Assembly)
            {
                continue;
            }

            Type[] allTypes = assembly.GetTypes();

            for (int subpoolIndex = 0, subpoolCount = allTypes.Length; subpoolIndex < subpoolCount; ++subpoolIndex)
            {
                Type type = allTypes[subpoolIndex];
                // Abstract classes get no pool; each concrete subclass is keyed by its exact type.
                if (!type.IsAbstract && type.IsSubclassOf(typeof(GameMessageBase)))
                {
                    int numberToPreallocate = GetPreallocateCountForType(type, preallocateCount);
                    var subpoolType = poolGenericType.MakeGenericType(type);
                    // The generic pool is created through its constructor taking a single int
                    // preallocation count.
                    var subpool = Activator.CreateInstance(subpoolType, numberToPreallocate) as IPool;
                    _subpools[type] = subpool;
                }
            }
        }
        GameMessageBase.IsAllocatingThroughPool = false;
    }

    /// <summary>
    /// Uses a public static NumberToPreallocate property when there is one; a missing, non-static
    /// or throwing getter, or a non-int result, falls back to the default. A type exposing a static
    /// value of 4 gets 4 instances.
    /// </summary>
    static int GetPreallocateCountForType(Type type, int defaultPreallocateCount)
    {
        var prop = type.GetProperty("NumberToPreallocate");
        if (prop == null)
        {
            return defaultPreallocateCount;
        }
        var getter = prop.GetGetMethod();
        if (getter == null || !getter.IsStatic)
        {
            return defaultPreallocateCount;
        }
        try
        {
            var count = (int)getter.Invoke(null, null);
            return count;
        }
        catch (Exception)
        {
            return defaultPreallocateCount;
        }
    }
    /**
    Allocate a message instance of the given type from the pool for that type.
    The returned message will be pooled for quick re-use when it is no longer needed.
    */
    public T Allocate<T>() where T : GameMessageBase, new()
    {
        GameMessageBase.IsAllocatingThroughPool = true;
        var pool = GetPoolForType<T>();
        var instance = pool.Allocate();
        // Marked as out of the pool while the caller holds it.
        instance.IsInMessagePool = false;
        GameMessageBase.IsAllocatingThroughPool = false;
        return instance;
    }

    public T AllocateCopy<T>(T original) where T : GameMessageBase, ICopyable<T>, new()
    {
        var msg = Allocate<T>();
        msg.CopyFrom(original);
        return msg;
    }

    /// <summary>
    /// Dispose returns Msg to the pool on every call, so each handle and any copy of it must be
    /// disposed only once.
    /// </summary>
    public struct TemporaryMessageHandle<T> : IDisposable where T : GameMessageBase
    {
        public T Msg { get; private set; }
        MessagePool _pool;

        public TemporaryMessageHandle(T msg, MessagePool pool)
        {
            Msg = msg;
            _pool = pool;
        }

        public void Dispose()
        {
            _pool.Deallocate(Msg);
        }
    }


    public void Deallocate(GameMessageBase instance)
    {
        // The lookup uses the runtime type, so the message goes back to the pool of its concrete
        // class.
        var genericPool = GetExistingPoolForType(instance.GetType());
        if (genericPool == null)
        {
            Debug.LogError("Trying to return " + instance + " to a pool which doesn't exist");
        }
        genericPool.Deallocate(instance);
        instance.IsInMessagePool = true;
    }

    /// <summary>
    /// Types missed at construction get a pool with no preallocation on first use. The cast holds
    /// because both creation paths store a RefurbishablePool of that same type.
    /// </summary>
    internal RefurbishablePool<T> GetPoolForType<T>() where T : GameMessageBase, new()
    {
        var type = typeof(T);
        var pooledInstance = GetExistingPoolForType(type);
        if (pooledInstance == null)
        {
            var newpool = new RefurbishablePool<T>(0);
            // To be able to clean up pooled memory you would need to handle that here
            _subpools[type] = newpool;
            return newpool;
        }
        return (RefurbishablePool<T>)pooledInstance;
    }

    private IPool GetExistingPoolForType(Type type)
    {
        if (_subpools.TryGetValue(type, out var pooledInstance))
        {
            return pooledInstance;
        }
        return null;
    }

    public TemporaryMessageHandle<T> AllocateTemporary<T>() where T : GameMessageBase, new()
    {
        var msg = Allocate<T>();
        return new TemporaryMessageHandle<T>(msg, this);
    }
}
