using System.Collections.Generic;
using System.Linq;
using FG.Common.Network;

namespace Levels.FloorFall
{
	/// <summary>
	/// Owns the list of tiles and relays server-side step events to every client by tile index.
	/// </summary>
	public class FloorFall_FloorController : RMIBehaviour
	{
		[UnityEngine.SerializeField]
		private List<FloorFall_FallingPlatform> _platforms; // Do not delete this line, it makes the serialize method possible
		public List<FloorFall_FallingPlatform> Platforms
		{
			get => _platforms;
			set
			{
				_platforms = value;
				SetPlatformsData();
			}
		}

		private int _indexTriggerTileSteppedOn;

		protected override void Awake()
		{
			base.Awake();
			SetPlatformsData();
		}

		protected override void RegisterRemoteMethods()
		{
			//SERVER -> CLIENTS
			_indexTriggerTileSteppedOn = RegisterRemoteMethod(nameof(TriggerTileSteppedOn), typeof(System.Action<int>));
		}

		/// <summary>
		/// Each tile's index is its position in _platforms, so the list order must match on server
		/// and clients for the broadcast to hit the same tile.
		/// </summary>
		private void SetPlatformsData()
		{
			for(var i = 0; i < _platforms.Count; i++)
			{
				_platforms[i].SetData(this, i);
			}
		}

		public void ServerTriggerTileSteppedOn(int tileIndex)
		{
			InvokeMethodEverywhere(_indexTriggerTileSteppedOn, tileIndex);
		}

		/// <summary>
		/// Runs on every machine through the registered remote method; the index must be within
		/// _platforms.
		/// </summary>
		public void TriggerTileSteppedOn(int tileIndex)
		{
			_platforms[tileIndex].OnPlatformSteppedOn();
		}

		// This method is needed for the FloorFall_FloorController_Editor script as this is the only place in the code that is aware of the falling platforms
		public void FetchAndSerializePlatforms()
		{
			_platforms = GetComponentsInChildren<FloorFall_FallingPlatform>().ToList();
		}
	}
}
