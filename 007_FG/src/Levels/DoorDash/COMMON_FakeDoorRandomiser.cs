/*
 * Picks which fake doors become breakable real doors and keeps every peer on the same pick. On the
 * game server, Awake shuffles the door indices and keeps the first _NumberOpenDoors of them.
 * NetSerialise writes that selection; NetDeserialise reads it back and turns the chosen doors into
 * breakable ones, recording each spawned RealDoorController. The broken-door queries and
 * RealDoorsOpenedRatio read that recorded list, which stays empty until CreateBreakableDoors has
 * run.
 */
using System.Collections.Generic;
using System.Linq;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace Levels.DoorDash
{
	public class COMMON_FakeDoorRandomiser : FGBehaviour, INetworkedSerialisableComponent
	{
		//--------------------------------------------------------------------------------
		#region MEMBERS
		//--------------------------------------------------------------------------------

		public List<FakeDoorController> _DoorList;
		/// <summary>
		/// Editor-set count of doors to open. OnValidate expects a value from 0 to one less than
		/// the door count, so at least one door stays fake.
		/// </summary>
		public int _NumberOpenDoors = 0;

		readonly List<RealDoorController> _realDoorList = new List<RealDoorController>();

		private int _collectionIndex;

		private int[] _openDoorIndexes;
		private bool _hasCreatedDoors;

		#endregion

		//--------------------------------------------------------------------------------
		#region PROPERTIES
		//--------------------------------------------------------------------------------

		public NASType ComponentType => NASType.DoorDashRandomiser;

		public float RealDoorsOpenedRatio
		{
			get
			{
				int count = GetBrokenDoorsCount();
				// This is broken doors divided by spawned real doors: 2 broken out of 4 gives 0.5.
				return (float)count / (float)_realDoorList.Count;
			}
		}

		public int GetBrokenDoorsNonAlloc(List<RealDoorController> refList)
		{
			// The caller's list is cleared and refilled, so it can be reused without allocating.
			// The returned count equals its new length.
			refList.Clear();
			for(var i = 0; i < _realDoorList.Count; i++)
			{
				var d = _realDoorList[i];
				if(d.HasBroken)
				{
					refList.Add(d);
				}
			}

			return refList.Count;
		}

		public int GetBrokenDoorsCount()
		{
			int count = 0;
			for(var i = 0; i < _realDoorList.Count; i++)
			{
				var d = _realDoorList[i];
				if(d.HasBroken)
				{
					count++;
				}
			}

			return count;
		}

		public int CollectionIndex
		{
			// The setter gives every door the same value, so the first door speaks for the whole
			// set; -1 means there are no doors.
			get => _DoorList.Count > 0 ? _DoorList[0].CollectionIndex : -1;
			set
			{
				for(var i = 0; i < _DoorList.Count; i++)
				{
					_DoorList[i].CollectionIndex = value;
				}
			}
		}

		#endregion

		//--------------------------------------------------------------------------------
		#region METHODS
		//--------------------------------------------------------------------------------

		void Awake()
		{
			if(GameState.IsGameServer)
			{
				InitializeServerSideData();
			}
		}

		void InitializeServerSideData()
		{
			_openDoorIndexes = new int[_DoorList.Count];

			for(int i = 0; i < _DoorList.Count; ++i)
			{
				// Every index starts in order, e.g. 0..4 for five doors. After a shuffle to
				// [3,0,4,1,2] with _NumberOpenDoors 2, the kept selection is [3,0].
				_openDoorIndexes[i] = i;
			}

			_openDoorIndexes.Shuffle();
			_openDoorIndexes = _openDoorIndexes.Take(_NumberOpenDoors).ToArray();
		}

		bool IsAnOpenDoorIndex(int OpenDoorIndex)
		{
			foreach(int i in _openDoorIndexes)
			{
				if(OpenDoorIndex == i)
				{
					return true;
				}
			}

			return false;
		}

		void CreateBreakableDoors()
		{
			// Stops the doors being built twice if the selection is deserialised again.
			if(_hasCreatedDoors)
			{
				return;
			}

			for(var DoorIndex = 0; DoorIndex < _DoorList.Count; DoorIndex++)
			{
				var fakeDoor = _DoorList[DoorIndex];
				if(IsAnOpenDoorIndex(DoorIndex))
				{
					fakeDoor.DestroyFakeDoor();
					fakeDoor.CreateBreakableDoor();
					// Wormhole doors set no RealDoor, so only instantiated doors are counted.
					if(fakeDoor.RealDoor != null)
					{
						_realDoorList.Add(fakeDoor.RealDoor);
					}
				}
				else if(fakeDoor.IsWormhole())
				{
					fakeDoor.DestroyRealDoorWormholes();
				}
			}

			_hasCreatedDoors = true;
		}

		void OnValidate()
		{
			if(_NumberOpenDoors < 0 || _NumberOpenDoors >= _DoorList.Count)
			{
				Debug.LogError($"{GetType().Name} {name}, has an invalid number of open doors: {_NumberOpenDoors}");
			}
		}

		public void NetSerialise(NetworkWriter writer)
		{
			// Writes the length first and then each index, the exact order NetDeserialise reads
			// them back.
			writer.Write(_openDoorIndexes.Length);

			foreach(int i in _openDoorIndexes)
			{
				writer.Write(i);
			}
		}

		public void NetDeserialise(NetworkReader reader)
		{
			int length = reader.ReadInt32();

			_openDoorIndexes = new int[length];

			for(int i = 0; i < length; ++i)
			{
				_openDoorIndexes[i] = reader.ReadInt32();
			}

			CreateBreakableDoors();
		}

		#endregion
	}
}
