/*
 * Collects every IParameterRandomDirection in its children once in Awake and, each time it is
 * enabled, passes the serialized _isRandomDir flag to all of them.
 */
using UnityEngine;
using Albenia.Framework;

public class CompoundRandomDirectionOnAwake : MonoBehaviour
{
	[SerializeField]
	private bool _isRandomDir = true;
	private IParameterRandomDirection[] _randomDirections;

	public void Awake()
	{
		_randomDirections = GetComponentsInChildren<IParameterRandomDirection>();
	}

	public void OnEnable()
	{
		if (Helpers.IsNotNull(_randomDirections))
		{
			foreach(IParameterRandomDirection rD in _randomDirections)
			{
				rD.SetRandomDirectionBool(_isRandomDir);
			}
		}
	}
}
