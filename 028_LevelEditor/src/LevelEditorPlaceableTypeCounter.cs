/*
 * Keeps one static tally per CountType that all components share. Each component adds itself at
 * most once, guarded by _incremented, so Increment and Decrement pair up per instance.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class LevelEditorPlaceableTypeCounter : MonoBehaviour
{
	public enum CountType
	{
		None,
		StartLine,
		FinishLine,
		[InspectorName(null)]
		Count
	}

	[SerializeField]
	private CountType _type = CountType.None;

	private bool _incremented = false;

	/// <summary>
	/// Indexed by the enum's int value; None is 0, StartLine 1, FinishLine 2.
	/// </summary>
	private static int[] _typeCounter = new int[3];

	public CountType Type => _type;

	public static void ClearCount()
	{
		_typeCounter = new int[3];
	}

	public int GetTypeCount()
	{
		return GetCount(_type);
	}

	public static int GetCount(CountType type)
	{
		// Count equals 3, one past the last slot, so it reports zero like None.
		if (type == CountType.None || type == CountType.Count)
		{
			return 0;
		}
		if (_typeCounter == null)
		{
			ClearCount();
		}
		return _typeCounter[(int)type];
	}

	public void Decrement()
	{
		if (!_incremented || _typeCounter == null)
		{
			return;
		}
		_typeCounter[(int)_type]--;
		_incremented = false;
	}

	public void Increment()
	{
		if (!_incremented)
		{
			if (_typeCounter == null)
			{
				ClearCount();
			}
			_typeCounter[(int)_type]++;
			_incremented = true;
		}
	}
}
