/*
 * Collects FraggleDestroyables in a set, which ignores duplicates. TriggerDestroyables starts each
 * one's DestroyAll coroutine on the common manager, then empties the set so each is triggered
 * once.
 */
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

using FG.Common.Fraggle;


public class ComponentDestroyer
{
	#region FIELDS
	private HashSet<FraggleDestroyables> _destroyables                          = new HashSet<FraggleDestroyables>();
	#endregion FIELDS
	#region METHODS
    public void AddFraggleDestroyable(FraggleDestroyables destroyable)
    {
        _destroyables.Add(destroyable);
    }

    public void TriggerDestroyables()
	{
		foreach (FraggleDestroyables destroyables in _destroyables)
		{
			Singleton<FraggleCommonManager>.Instance.StartCoroutine(destroyables.DestroyAll());
		}

		_destroyables.Clear();
	}
	#endregion METHODS

	#region SINGLETON
	public static ComponentDestroyer Instance { get => _instance; }
	private static readonly ComponentDestroyer _instance                        = new ComponentDestroyer();
	#endregion SINGLETON
}
