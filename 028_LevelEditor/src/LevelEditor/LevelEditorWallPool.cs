/*
 * Keeps per-variant stacks of inactive, pre-instantiated wall prefabs. StartLevel creates the pool
 * root and a stash for each regular or beta wall variant whose AmountToPool is positive. It must
 * run before Get, with the stash dictionary still empty. Get activates a stacked instance or makes
 * a new one. LateUpdate refills at most one instance per frame, and OnDestroy destroys what is
 * left in the stacks along with the root.
 */
using MIVAREX.Utility;
using ScriptableObjects;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Albenia.Framework.Helpers;

namespace LevelEditor
{
	public class LevelEditorWallPool : MonoBehaviour
	{
		const string _WallPoolName = "LevelEditorWallPool";
		readonly Dictionary<Guid, Stash> _stashes = new Dictionary<Guid, Stash>();
		readonly List<Guid> _keys = new List<Guid>();
		/// <summary>
		/// This is static so the nested Stash can parent its instances under it; every pool
		/// instance shares this one root.
		/// </summary>
		static Transform _poolRoot;
		int _replenishIterator = 0;

		private void PreAllocate(PlaceableVariant_Wall variant)
		{
			if (variant.AmountToPool > 0)
			{
				// Dictionary.Add throws if two variants share a Guid. _keys mirrors the entries in
				// order for the round-robin in LateUpdate.
				_stashes.Add(variant.Guid, new Stash(variant));
				_keys.Add(variant.Guid);
			}
		}

		public void StartLevel(ThemeData theme, Transform scenePoolRoot)
		{
			_poolRoot = new GameObject(_WallPoolName).transform;

			if (scenePoolRoot.IsNotNull())
			{
				_poolRoot.SetParent(scenePoolRoot, true);
			}

			GDbg.assert(_stashes.Count == 0, $"LevelEditor.{nameof(LevelEditorWallPool)}.{nameof(StartLevel)}() - {nameof(_stashes)} is not empty?", this);

			LevelEditorObjectList objectList = theme.ObjectList;
			if (objectList.IsNull())
			{
				GDbg.DebugLogError($"LevelEditorWallSettingsTheme.CacheWalls(): Could not find objectList for {theme}");
				return;
			}

			PlaceableObjectData wallPod = objectList.Walls;
			if (wallPod.IsNull())
			{
				GDbg.DebugLogError($"LevelEditorWallSettingsTheme.CacheWalls(): Could not find Wall POD for {theme}");
				return;
			}

			List<PlaceableVariant_Wall> wallVariants = wallPod.GetVariants<PlaceableVariant_Wall>();
			if (wallVariants.IsNull())
			{
				GDbg.DebugLogError($"LevelEditorWallSettingsTheme.CacheWalls(): Could not find variants for {theme}");
				return;
			}

			//regular walls
			foreach (PlaceableVariant_Wall wallVariant in wallVariants)
			{
				PreAllocate(wallVariant);
			}

			PlaceableObjectData beta = objectList.BETAWalls;
			if (beta.IsNotNull())
			{
				var wallVariantsBeta = beta.GetVariants<PlaceableVariant_Wall>();
				foreach (PlaceableVariant_Wall wallVariant in wallVariantsBeta)
				{
					PreAllocate(wallVariant);
				}
			}
		}

		public GameObject Get(PlaceableVariant_Prefab variant)
		{
			if (_stashes.TryGetValue(variant.Guid, out Stash s))
			{
				return s.Get();
			}
			// Variants without a stash fall back to a plain Instantiate with no parent.
			return Instantiate(variant.Prefab);
		}

		public bool CanGet(PlaceableVariant_Prefab variant)
		{
			return variant.IsNotNull() && _stashes.ContainsKey(variant.Guid);
		}

		void LateUpdate()
		{
			var n = _stashes.Count;
			if (n > 0)
			{
				for (var i = 0; i < n; i++)
				{
					// Works round-robin from where the last frame stopped, and returns after the
					// first short stash gets one push. For example, with three stashes and the
					// iterator at 1, a full stash 1 and a short stash 2 leave the iterator at 0.
					Stash s = _stashes[_keys[_replenishIterator]];
					_replenishIterator = (_replenishIterator + 1) % n;
					if (s.Replenish())
					{
						return;
					}
				}
			}
		}

		void OnDestroy()
		{
			foreach (Stash s in _stashes.Values)
			{
				s.TearDown();
			}

			_stashes.Clear();

			_poolRoot.gameObject.SafeDestroy();
		}

		class Stash
		{
			readonly int _desired;
			readonly PlaceableVariant_Wall _variant;
			readonly Stack<GameObject> _available;

			public Stash(PlaceableVariant_Wall variant)
			{
				_variant = variant;
				_desired = variant.AmountToPool;
				_available = new Stack<GameObject>(_desired);

				// Filling stops at the first failed instantiate, so the stack may start below
				// _desired.
				for (var i = 0; i < _desired; i++)
				{
					if (!Push())
					{
						break;
					}
				}
			}

			bool Push()
			{
				GameObject go = Instantiate(_variant.Prefab, _poolRoot);
				if (go.IsNotNull())
				{
					go.SetActive(false);
					_available.Push(go);
				}
				else
				{
					return false;
				}

				return true;
			}

			GameObject Pop()
			{
				GameObject go = _available.Pop();
				if (go.IsNotNull())
				{
					go.SetActive(true);
				}
				return go;
			}

			public GameObject Get()
			{
				if (_available.Count > 0)
				{
					GameObject go = Pop();
					if (go.IsNotNull())
					{
						return go;
					}
				}
				// Instances created here have no parent and are never added to the stack.
				return Instantiate(_variant.Prefab);
			}

			public bool Replenish()
			{
				// Reports the shortfall measured before the push, which LateUpdate uses to end its
				// frame.
				var needsMoreAssets = _available.Count < _desired;
				if (_available.Count < _desired)
				{
					Push();
				}
				return needsMoreAssets;
			}

			public void TearDown()
			{
				// Only instances still in the stack are destroyed; ones already handed out by Get
				// are left alone.
				foreach (GameObject go in _available)
				{
					if (go.IsNotNull())
					{
						go.SafeDestroy();
					}
				}

				_available.Clear();
			}
		}
	}
}
