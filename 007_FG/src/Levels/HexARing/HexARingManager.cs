/*
 * Syncs the player count across the network and shrinks the hex ring to fit it. The count is
 * stored with SetPlayerCount and written by NetSerialise. NetDeserialise reads it back and applies
 * it through ManagePlayingParticipantCount, which narrows the columns and hides spare starting
 * platforms. Storing the count does not apply it on its own.
 */
using System.Collections.Generic;
using FG.Common;
using UnityEngine;
using UnityEngine.Networking;

namespace Levels.HexARing
{
    public class HexARingManager : GameSystem,INetworkedSerialisableComponent
    {
        [SerializeField] HexARingGenerator _generator;
        [SerializeField] private GameObject _outerRingLeft;
        [SerializeField] private GameObject _outerRingRight;
        [SerializeField] private List<GameObject> _startingPlatforms;
        private int _playerCount;
        
        [SerializeField] private bool _enableDynamicColumnsPerPlayer = true;
        [SerializeField] private float _columnsPerPlayer = 2;


        public NASType ComponentType
        {
            get
            {
                return NASType.LevelManager;
            }
        }

        public void SetPlayerCount(int playerCount)
        {
            _playerCount = playerCount;
        }

        public void NetSerialise(NetworkWriter writer)
        {
            writer.Write(_playerCount);
        }

        /// <summary>
        /// Reads the single Int32 that NetSerialise writes, so the two methods must stay in step.
        /// </summary>
        public void NetDeserialise(NetworkReader reader)
        {
            int playerCount = reader.ReadInt32();
            ManagePlayingParticipantCount(playerCount);
        }
        
        public void ManagePlayingParticipantCount(int playingParticipantCount)
        {
            SetupColumns(playingParticipantCount);
            HideUnusedStartingPlatforms(playingParticipantCount);
        }
        
        /// <summary>
        /// Column count is the player count times _columnsPerPlayer, truncated. Example: 10 players
        /// at 2 per player keep 20 of 30 columns, and with 3.5-wide tiles the kept columns shift by
        /// 10 times 1.75, or 17.5, while the rest are switched off. The left outer ring moves 17.5
        /// along +x and the right one 17.5 along -x.
        /// </summary>
        public void SetupColumns(int playingParticipantCount)
        {
            if (!_enableDynamicColumnsPerPlayer || _generator == null)
            {
                return;
            }

            int totalColumnCount = (int)(playingParticipantCount * _columnsPerPlayer);

            if (playingParticipantCount <= 0 || totalColumnCount >= _generator.ColumnCount)
            {
                return;
            }

            float halfTileWidth = _generator.TileWidth / 2;

            float halfColumnCountDifference = (_generator.ColumnCount - totalColumnCount) * halfTileWidth;
            
            for (int i = 0; i < _generator.ColumnCount; i++)
            {
                if (i < totalColumnCount)
                {
                    _generator.Columns[i].transform.localPosition += Vector3.right * halfColumnCountDifference;
                }
                else
                {
                    _generator.Columns[i].SetActive(false);
                }
            }
            
            _outerRingLeft.transform.position += Vector3.right * halfColumnCountDifference;
            _outerRingRight.transform.position += Vector3.left * halfColumnCountDifference;
        }

        /// <summary>
        /// Every platform from the player count onward is deactivated, and none are turned back on
        /// here.
        /// </summary>
        public void HideUnusedStartingPlatforms(int playingParticipantCount)
        {
            for (int i = playingParticipantCount; i < _startingPlatforms.Count; i++)
            {
                _startingPlatforms[i].SetActive(false);
            }
        }
    }
}
