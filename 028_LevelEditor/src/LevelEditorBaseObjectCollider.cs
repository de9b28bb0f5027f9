/*
 * Caches the colliders on its own game object, with each one's original isTrigger value, so level
 * editor code can turn them into triggers and back. Setup runs in Awake only inside the level
 * editor, but ConvertToTrigger also sets up on first use.
 */
using System.Collections.Generic;
using FG.Common.Fraggle;
using MIVAREX.Utility;
using Albenia.Framework;

using UnityEngine;

[DisallowMultipleComponent]
public class LevelEditorBaseObjectCollider : MonoBehaviour, ILevelEditorOnlyComponent
{
	
	protected Collider[] _colliders;
	protected bool[] _cachedColliderTriggerValues;

	public IList<Collider> OwnColliders => _colliders;

	protected void Awake()
	{
		//We only setup collider for level editing mode, not game
		if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor == false) return;

		InitialiseColliders();
	}

	private void InitialiseColliders()
	{
		// Runs only once, because a non-null array, even an empty one, stops later rescans.
		if (_colliders != null) return;

		_colliders = GetComponents<Collider>();
		if (_colliders == null || _colliders.Length == 0)
		{
			return;
		}

		_cachedColliderTriggerValues = new bool[_colliders.Length];
		for (int i = 0; i < _colliders.Length; ++i)
		{
			_cachedColliderTriggerValues[i] = _colliders[i].isTrigger;
		}
	}

	public void ConvertToTrigger()
	{
		if (this.IsNull()) return;
		InitialiseColliders();
		for (int i = 0; i < _colliders.Length; ++i)
		{
			var collider = _colliders[i];
			// Non-convex mesh colliders are left unchanged, because Unity does not support them as
			// triggers.
			if(collider.IsNotNull() && (collider as MeshCollider == null || ((MeshCollider)collider).convex))
			{
				collider.isTrigger = true;
			}
		}
	}

	public void RevertFromTrigger()
	{
		if (_colliders.IsNullOrEmpty() == false)
		{
			for (int i = 0; i < _colliders.Length; ++i)
			{
				if (_colliders[i].IsNotNull())
				{
					// Restores by index, so it depends on the array order captured at setup.
					_colliders[i].isTrigger = _cachedColliderTriggerValues[i];
				}
			}
		}
	}

	public bool SetLayerMask(int mask)
	{
		if (_colliders != null)
		{
			for (int i = 0; i < _colliders.Length; ++i)
			{
				// The value is used as a layer index, not a bit mask.
				_colliders[i].gameObject.layer = mask;
			}
			// Returns false only when the colliders were never set up.
			return true;
		}
		return false;
	}
}
