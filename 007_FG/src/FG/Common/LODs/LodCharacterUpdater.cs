/*
 * Spreads Animator updates over frames using three character lists indexed by level of detail.
 * Each list updates at most its own budget of characters per frame, in round-robin order. The
 * budgets halve from list to list: 60 gives 60, 30 and 15, and 5 gives 5, 3 and 2 after rounding
 * up. SetUpdateLOD moves characters between lists, and ManagedUpdate advances every list once per
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.LODs
{
	public class LodCharacterUpdater
	{
		List<LODCharacterList> _lodCharacterLists = new List<LODCharacterList>();

		public LodCharacterUpdater(int maxUpdates)
		{
			Debug.Log("[LodCharacterUpdater] Created LodCharacter Updater - maxUpdates:" + maxUpdates);
			for (int i = 0; i < 3; i++)
			{
				LODCharacterList l = new LODCharacterList();
				_lodCharacterLists.Add(l);
			}

			SetMaxAnimUpdates(maxUpdates);
		}

		public void Reset()
		{
			foreach (var list in _lodCharacterLists)
				list.Reset();
		}

		public void SetMaxAnimUpdates(int maxUpdates)
		{
			float currentUpdates = maxUpdates;
			// Zero falls back to 60, and rounding up keeps every budget derived from a positive
			// value at 1 or more.
			if (currentUpdates == 0)
				currentUpdates = 60;

			int lodListIndex = 0;
			foreach (LODCharacterList list in _lodCharacterLists)
			{
				list.SetMaxUpdates(Mathf.CeilToInt(currentUpdates));
				currentUpdates = currentUpdates / 2;
				lodListIndex++;
			}
		}

		public void SetUpdateLOD(FallGuysCharacterController character, LodLevel oldLod, LodLevel newLod)
		{
			int newIdx = (byte)newLod;
			// A level with no list leaves the character in its old list, so it keeps being updated
			// there until a later move removes it from all lists.
			if (newIdx < _lodCharacterLists.Count)
			{
				int oldIdx = (byte)oldLod;

				if (oldIdx != newIdx)
				{
					if (oldIdx >= 0 && oldIdx < _lodCharacterLists.Count)
						_lodCharacterLists[oldIdx].RemoveFromList(character);
					else // from a level with no list, the character is still in the list it had before
						foreach (var list in _lodCharacterLists)
							list.RemoveFromList(character);

					// AddToList skips characters already present, so repeated moves cannot create
					// duplicates.
					_lodCharacterLists[newIdx].AddToList(character);
				}
			}
		}

		public void ManagedUpdate()
		{
			int lodListIndex = 0;
			foreach (LODCharacterList list in _lodCharacterLists)
			{
				int processed = list.ManagedUpdate(Time.deltaTime);
				lodListIndex++;
			}
		}

		/// <summary>
		/// Holds one level's characters together with a cursor that survives between frames, so
		/// each frame resumes where the previous one stopped.
		/// </summary>
		public class LODCharacterList
		{
			public int ManagedUpdate(float deltaTime)
			{
				int listCount = _characterList.Count;
				int totalUpdates = 0;
				float now = Time.time;

				int currentUpdates = _maxUpdatesPerFrame;

				// A zero budget means updating the whole list, starting from the beginning.
				if (_maxUpdatesPerFrame == 0)
				{
					_currentIndex = 0;
					currentUpdates = listCount;
				}

				// Capping at the list size stops any character from being updated twice in one
				// frame.
				if (currentUpdates > listCount)
					currentUpdates = listCount;

				for (int i = 0; i < currentUpdates; i++)
				{
					bool success = false;
					if (_currentIndex >= _characterList.Count)
						_currentIndex = 0;

					FallGuysCharacterController character = _characterList[_currentIndex];
					if (null != character)
					{
						if (null != character.Animator)
						{
							// Passing the time since this character's last update lets its
							// Animator catch up on the frames it skipped.
							float passedTime = now - character.LastAnimUpdateTime;
							character.Animator.Update(passedTime);
							character.LastAnimUpdateTime = now;
							success = true;
							totalUpdates++;
							_currentIndex++;
						}
					}

					// The cursor does not advance on removal, so the next character slides into
					// this slot, but the failed slot still uses one of this frame's updates.
					if (!success)
						_characterList.RemoveAt(_currentIndex);
				}

				return totalUpdates;
			}

			public int GetCount()
			{
				return _characterList.Count;
			}

			public void SetMaxUpdates(int maxUpdates)
			{
				_maxUpdatesPerFrame = maxUpdates;
			}

			public void RemoveFromList(FallGuysCharacterController character)
			{
				_characterList.Remove(character);
			}

			public void AddToList(FallGuysCharacterController character)
			{
				if (!_characterList.Contains(character))
					_characterList.Add(character);
			}

			public void Reset()
			{
				_characterList.Clear();
				_currentIndex = 0;
			}

			List<FallGuysCharacterController> _characterList = new List<FallGuysCharacterController>();
			int _currentIndex = 0;
			int _maxUpdatesPerFrame = 0;
		}
	}
}
