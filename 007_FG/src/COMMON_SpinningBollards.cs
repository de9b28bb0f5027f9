using System;
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using Levels.Obstacles;
using MIVAREX.Utility;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Spawns bollards placed in a circle. Can be done in both edit and play mode to rebuild rail and regenerate bollards if circle is moved.
/// When bollard prefab is assigned, it will instantiate the bollards. When radius and count is changed, the bollards will be regenerated.
/// Changing these values during play mode will result in despawn of the bollards, so its better to set count, radius and prefab before runtime.
/// </summary>
public class COMMON_SpinningBollards : FGBehaviour, IPropertyChangedCallback
{
	public float Radius => _radius;
	public string BollardsSharedMeshID
	{
		get
		{
			// The id is assigned on first read and reused afterwards, so every bollard from this
			// component shares one mesh id.
			if (_bollardsSharedMeshID == string.Empty)
			{
				_bollardsSharedMeshID = MeshCombinationManager.NextUniqueMeshID;
			}

			return _bollardsSharedMeshID;
		}
	}

	private string
		_bollardsSharedMeshID = string.Empty;

	[OnValueChanged]
	[SerializeField]
	private float _radius = 5f;

	[OnValueChanged]
	[SerializeField]
	private uint _bollardCount = 4;
	[SerializeField]
	private float _bollardRotation = 0;
	[SerializeField]
	[OnValueChanged]
	private GameObject _bollardPrefab;
	[SerializeField]
	[OnValueChanged]
	private SpinningBollardsRailGenerator _railMeshGenerator;

	[SerializeField]
	[HideInNormalInspector]
	private Transform _bollardsParent;

	public void SetBollardCount(uint count)
	{
		_bollardCount = count;
		OnPropertyChanged();
	}

	public void OnPropertyChanged()
	{
		// Does nothing until both the prefab and the parent are set.
		if (_bollardPrefab == null || _bollardsParent == null)
			return;

		//Get list of already existing bollards on the _bollardsParent
		var bollards = new List<Transform>();
		foreach (Transform bollard in _bollardsParent)
		{
			bollards.Add(bollard);
		}

		//Destroy bollards if required amount lesser than the actual number
		var length = bollards.Count;
		// Goes from the end so removing items keeps the remaining indices valid and the first
		// _bollardCount children are kept.
		for (int i = length - 1; i >= _bollardCount; i--)
		{
			var bollardTransform = bollards[i];
			bollards.Remove(bollardTransform);
			DestroyImmediate(bollardTransform.gameObject);
		}

		//Add with difference of actual amount from the required
		for (int i = length; i < _bollardCount; i++)
		{
			var bollardObject = Instantiate(_bollardPrefab, _bollardsParent);
			bollards.Add(bollardObject.transform);
		}

		var position = new Vector3(0, 0, _radius);

		//Set positions to ideally placed locations in circle.
		for (int i = 0; i < _bollardCount; i++)
		{
			var bollardTransform = bollards[i];
			bollardTransform.localPosition = position;
			bollardTransform.localRotation = Quaternion.Euler(0, _bollardRotation, 0);

			// Spreads the bollards evenly. With a count of 4 the angles are 0, 90, 180 and 270
			// degrees around the parent's up axis, starting from local (0, 0, radius).
			float angle = i * 360f / _bollardCount;
			bollardTransform.RotateAround(_bollardsParent.position, _bollardsParent.transform.up, angle);
		}

		// The rail is rebuilt after the bollards are placed; it needs _railMeshGenerator to be
		// assigned.
		_railMeshGenerator.OnPropertyChanged();
	}
}
