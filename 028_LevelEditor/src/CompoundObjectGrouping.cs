/*
 * Tags an object with the groups of its range that it belongs to and the element counts it takes
 * part in, both held as bitmasks. Bit i of groupMask is group i of groupRange, and bit n-1 of
 * numberOfElementsMask is count n. When isGroupingEnabled is off, every query reports no
 * membership and no names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CompoundObjectGrouping : MonoBehaviour
{
	public const int MAX_ELEMENTS = 15;

	public const int DEFAULT_NUM_GROUP = 1;

	public CompoundObjectGroupRange groupRange;

	public long groupMask = 0;
	public long numberOfElementsMask = 1;

	public bool isGroupingEnabled = true;

	public bool IsInGroup(string groupName)
	{
		if (!isGroupingEnabled)
		{
			return false;
		}

		int index = groupRange.IndexForName(groupName);

		return index >= 0 && (GroupIndexBitMask(index) & groupMask) != 0;
	}

	public bool IsInGroup(int index, CompoundObjectGroupRange range)
	{
		if (!isGroupingEnabled)
		{
			return false;
		}

		int groupBitMask = GroupIndexBitMask(index);

		return (range == groupRange && (groupBitMask & groupMask) != 0);
	}

	public bool IsInNumberOfElements(int numberOfElements)
	{
		if (!isGroupingEnabled)
		{
			return false;
		}

		// Uses the same bit as MaskForNumberOfElements, so both agree on which bit stands for a
		// given count.
		return (numberOfElementsMask & MaskForNumberOfElements(numberOfElements)) != 0;
	}

	public static long MaskForNumberOfElements(int numberOfElements)
	{
		// Example: 3 elements gives 1 << 2 = 4; the int result is widened to long.
		return 1 << (numberOfElements - 1);
	}

	public static int GroupIndexBitMask(int GroupIndex)
    {
		return 1 << GroupIndex;
    }

	public string[] GetGroupingNames()
	{
		if (! isGroupingEnabled)
		{
			return new string[0];
		}

		List<string> names = new List<string>();

		for (int i = 0; i < groupRange.Length; i++)
        {
			if ((1 << i & groupMask) != 0)
            {
				names.Add(groupRange.GetGroupName(i));
			}
		}

		return names.ToArray();
	}

	/// <summary>
	/// Compares groupMask only, not groupRange or numberOfElementsMask.
	/// </summary>
	public bool HasSameGroups(CompoundObjectGrouping otherGroup)
	{
		if (! isGroupingEnabled)
		{
			return false;
		}
		return groupMask == otherGroup.groupMask;
	}

	/// <summary>
	/// Orders groupings by their sibling index under their parent, for use as a sort comparison.
	/// </summary>
	public static int CompareByChildIndex(CompoundObjectGrouping x, CompoundObjectGrouping y)
	{
		return x.transform.GetSiblingIndex().CompareTo(y.transform.GetSiblingIndex());
	}
}
