/*
 * Collection binding for the object carrousel that defers list changes. While inactive it hides
 * current entries and keeps only the latest change, which is applied on the next OnEnable.
 * Applying a change clears toggles, waits until end of frame, rebuilds through the base binding,
 * hands the root and each cached object's RectTransform to the tween component, and forces a
 * layout rebuild. OnHandleFinish passes the instance GameObjects to the input handler.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Albenia.Framework;
using Rennelor.Tools.MVVM;

public class ObjectCarrouselCollectionBinding : InputHandlerCollectionBinding
{
	[SerializeField] private LevelEditor_TweenPauseMenu _tweenPause;
	[SerializeField] private RectTransform _rootRect;

	private IEnumerable _cachedChange = null;

	protected override void HandleChanged(IEnumerable value)
	{
		if (gameObject.activeInHierarchy)
		{
			ApplyChange(value);
		}
		else
		{
			foreach (var viewmod in _instances)
			{
				viewmod.gameObject.SetActive(false);
			}

			// Only the most recent change is kept; an earlier pending one is overwritten.
			_cachedChange = value;
		}
	}

	/// <summary>
	/// Unticks the current entries' toggles, so no old entry stays selected while the list is rebuilt.
	/// </summary>
	private void DisableToggles()
	{
		foreach (var viewmod in _instances)
		{
			if (Helpers.IsNotNull(viewmod) && viewmod.TryGetComponent(out Toggle toggle))
			{
				toggle.isOn = false;
			}
		}
	}

	private void ApplyChange(IEnumerable value)
	{
		DisableToggles();
		StartCoroutine(WaitTillEndOfFrame(value));
	}

	private void OnEnable()
	{
		if (Helpers.IsNotNull(_cachedChange))
		{
			ApplyChange(_cachedChange);
		}

		_cachedChange = null;
	}

	IEnumerator WaitTillEndOfFrame(IEnumerable value)
	{
		yield return Helpers.SafeWaitForEndOfFrame();

		ActualHandleChange(value);
	}

	private void ActualHandleChange(IEnumerable value)
	{
		base.HandleChanged(value);

		int tempCount = _cachedGameObjectsList.Count;
		// The root goes in slot 0 and the entries are shifted by one; for example, 3 cached
		// objects give an array of 4.
		RectTransform[] availableRects = new RectTransform[tempCount + 1];
		availableRects[0] = _rootRect;
		for (int i = 0; i < tempCount; i++)
		{
			availableRects[i + 1] = _cachedGameObjectsList[i].GetComponent<RectTransform>();
		}

		_tweenPause.SetRects(availableRects);

		LayoutRebuilder.ForceRebuildLayoutImmediate(_rootRect);
	}

	protected override void OnHandleFinish()
	{
		base.OnHandleFinish();

		//create the object array to setup in the handler
		GameObject[] instanceObjects = new GameObject[_instances.Count];
		for (int i = 0; i < _instances.Count; i++)
		{
			ViewModel instance = _instances[i];
			instanceObjects[i] = instance.gameObject;
		}
		//set the options for the input handlers
		_inputHandler.SetOptions(instanceObjects, StartIndex, _shouldAnimateSelection);
	}
}
