using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.AI
{
	/// <summary> 	Global tentacle managing class that is handles tentacle target assignment buffering,  An in-game instance is required for tentacle spawning to work.  </summary>
	public class KrakenTentaclePlayerTargetManager : MonoBehaviour
	{
		/// <summary>
		/// Number of most recent distinct targets remembered; at 0 or below the buffer empties on
		/// every add.
		/// </summary>
		[SerializeField]
		private int TargetBufferSize = 3;
		private List<GameObject> _recentlyTargetedPlayers = new List<GameObject>();

		private void Awake()
		{
			// Only the first instance registers; later instances log an error and stay unreachable
			// through the locator.
			if (!ServiceLocator.Service<KrakenTentaclePlayerTargetManager>.Exists)
			{
				ServiceLocator.Service<KrakenTentaclePlayerTargetManager>.Register(this);
			}
			else
			{
				GDbg.DebugLogError("An instance of KrakenTentaclePlayerTargetManager already exists! Delete one from this scene.");
			}
		}

		private void OnDestroy()
		{
			ServiceLocator.Service<KrakenTentaclePlayerTargetManager>.Unregister(this);
		}

		/// <summary>
		/// Re-adding a player moves it to the newest end, so the list stays ordered oldest first
		/// with no duplicates.
		/// </summary>
		public void AddTargetToGlobalBuffer(GameObject playerTargetGO)
		{
			if (_recentlyTargetedPlayers.Contains(playerTargetGO))
			{
				_recentlyTargetedPlayers.Remove(playerTargetGO);
			}

			_recentlyTargetedPlayers.Add(playerTargetGO);

			// If our buffer is larger than our designated size, remove the first thing on it
			if (_recentlyTargetedPlayers.Count > TargetBufferSize)
			{
				// Drops the oldest entry; one add can exceed the size by only one, so a single
				// removal is enough.
				_recentlyTargetedPlayers.RemoveAt(0);
			}
		}

		public bool TargetInBuffer(GameObject targetGO)
		{
			return _recentlyTargetedPlayers.Contains(targetGO);
		}
	}
}
