/*
 * Pools clones of _object, all parented under this transform and kept on a stack of free
 * instances. Start preallocates _preAllocateCount clones. Get pops one, or grows the pool when the
 * stack is empty and _autoGrow is set. Return pushes back only instances this pool spawned.
 * _currentAllocationCount counts every clone created since the last repopulate, so subtracting the
 * stack size gives the instances out of the pool. Subclasses shape instances through the three
 * Prepare hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
	[Serializable]
	public abstract class UnityObjectPool<T> : ObjectPoolBase where T : UnityEngine.Object, new()
	{

		private Stack<T> _availableInstances;

		[SerializeField]
		protected T _object;
		[SerializeField]
		protected int _preAllocateCount = 0;
		[SerializeField]
		private bool _autoGrow = true;

		private int _currentAllocationCount;

		private HashSet<T> _allSpawnedInstances = new HashSet<T>();

		protected virtual void Start()
		{
			CreateObjectStack(_preAllocateCount);
		}

		public virtual void OnDestroy()
		{
			// A null stack means Start never ran, so there is nothing to log or destroy.
			if (_availableInstances == null)
			{
				return;
			}

			LogPoolStatistics();
			
			// Includes instances currently handed out, not only those on the stack.
			foreach(var allInstances in _allSpawnedInstances)
			{
				if(allInstances != null)
					DestroyObject(allInstances);
			}

			_availableInstances = null;
		}

		private void CreateObjectStack(int increase)
		{
			_currentAllocationCount += increase;
			if (_availableInstances == null)
				_availableInstances = new Stack<T>(_currentAllocationCount);

			for (int i = 0; i < increase; i++)
				PutIntoPool(CreateObject());
		}

		private T CreateObject()
		{
			var newObject = Instantiate(_object, transform);
			_allSpawnedInstances.Add(newObject);
			
			PrepareObjectOnFirstInstantiation(newObject);

			return newObject;
		}

		private void DestroyObject(T obj)
		{
			// Components are destroyed through their GameObject; an object that is neither is left
			// alone.
			if (obj is UnityEngine.Component)
			{
				Destroy((obj as UnityEngine.Component).gameObject);
				return;
			}

			if (obj is GameObject)
			{
				Destroy(obj as GameObject);
			}
		}

		protected bool IsInstanceAvailable => _availableInstances != null && _availableInstances.Count != 0;
		
		public T Get()
		{
			T item;
			if(IsInstanceAvailable)
				item = _availableInstances.Pop();
			else
			{
				if (_autoGrow == false)
					return default(T);
				item = IncreasePoolSizeAndReturnNewInstance();
			}
			
			PrepareObjectForUse(item);

			return item;
		}

		public bool TryGet(out T newObj)
		{
			newObj = Get();
			return newObj != null;
		}

		private T IncreasePoolSizeAndReturnNewInstance()
		{
			// Grows by half the preallocation, at least one: 10 gives 5, and 1 gives 0, which
			// becomes 1.
			var extraAllocation = _preAllocateCount >> 1;
			if (extraAllocation == 0)
				extraAllocation = 1;

			CreateObjectStack(extraAllocation);
			var instance = _availableInstances.Pop();

			var warnText = string.Format($"Making extra allocation for {instance}. Preallocated {_preAllocateCount} and made {extraAllocation} extra allocations.");
			Debug.LogWarning(warnText);

			return instance;
		}

		public void Return(T t)
		{
			if (t == null)
				return;

			// Objects this pool did not spawn, including ones orphaned by ClearAndRepopulatePool,
			// are destroyed instead of stored.
			if (!_allSpawnedInstances.Contains(t))
			{
				DestroyObject(t);
				return;
			}

			PutIntoPool(t);
		}

		private void PutIntoPool(T t)
		{
			PrepareObjectForStorage(t);
			_availableInstances.Push(t);
		}
		
		public void CleanupPool()
		{
			var available = _availableInstances.Count;

			// Refills only the shortfall without raising the count, e.g. 8 created and 5 free
			// makes 3 new instances.
			var missing = _currentAllocationCount - available;
			Debug.Log($"Cleaning up Object Pool: {gameObject.name}, missing instances: {missing}. Creating new instances.");
			for (int i = 0; i < missing; i++)
				PutIntoPool(CreateObject());
		}
		
		protected void ClearAndRepopulatePool()
		{
			if (_availableInstances != null)
			{
				while (_availableInstances.Count > 0)
				{
					DestroyObject(_availableInstances.Pop());
				}	
			}

			// Only free instances were destroyed; clearing the set means instances still out are
			// destroyed when they come back.
			_allSpawnedInstances.Clear();

			// A grown pool shrinks back to its preallocation, e.g. 12 created with 8 preallocated
			// rebuilds 8; before Start the count is 0 and nothing is built.
			var reallocationCount = Mathf.Min(_currentAllocationCount, _preAllocateCount);
			_currentAllocationCount = 0;
			
			if (reallocationCount > 0)
			{
				CreateObjectStack(reallocationCount);
			}
		}

		private void LogPoolStatistics()
		{
			var available = _availableInstances.Count;
			var missing = _currentAllocationCount - available;

			Debug.Log("Object Pool Destroyed: " + gameObject.name + ", "
					+ $"PreAllocated Instances: {_preAllocateCount}, Instance count when destroyed: {_currentAllocationCount}, Missing Instances when destroyed: {missing}");
		}

		public void Return(object obj)
		{
			Return((T) obj);
		}

		protected virtual void PrepareObjectOnFirstInstantiation(T obj)
		{
		}

		protected virtual void PrepareObjectForUse(T t)
		{
		}

		protected virtual void PrepareObjectForStorage(T t)
		{
		}

		protected void SetAutoGrow(bool autoGrow)
		{
			_autoGrow = autoGrow;
		}
	}

}
