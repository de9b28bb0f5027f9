using System.Collections;
using System.Collections.Generic;
using Rennelor.Tools.MVVM;
using UnityEngine;

/// <summary>
/// Collection binding whose instances are the options of a carrousel input handler. The game
/// objects of the pooled instances are cached on each change, for layouts driven from them.
/// </summary>
public class InputHandlerCollectionBinding : CollectionBinding
{
	[SerializeField] protected SimpleCarrouselInputHandler _inputHandler;
	[SerializeField] protected bool _shouldAnimateSelection = true;

	protected readonly List<GameObject> _cachedGameObjectsList = new List<GameObject>();

	/// <summary>The option selected when the handler is given the instances.</summary>
	public int StartIndex { get; set; }

	protected override void HandleChanged(IEnumerable value)
	{
		base.HandleChanged(value);

		_cachedGameObjectsList.Clear();
		foreach (ViewModel instance in _instances)
		{
			if (instance != null)
			{
				_cachedGameObjectsList.Add(instance.gameObject);
			}
		}
	}
}
