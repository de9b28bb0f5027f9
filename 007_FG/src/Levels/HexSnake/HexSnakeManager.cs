using System.Collections.Generic;
using FG.Common;
using Levels.Lava;
using UnityEngine;
using UnityEngine.Networking;

namespace Levels.HexSnake
{
    /// <summary>
    /// Turns off play areas and start spots beyond the player count and sends that count to
    /// clients.
    /// </summary>
    public class HexSnakeManager : GameSystem,INetworkedSerialisableComponent
    {
        [Header("Tile prefabs for spawn and respawning tiles")]
        public GameObject[] StartingSpawnTilePrefabs;
        public GameObject[] RespawningTilePrefabs;
        public GameObject GameplayParentObject;
        public GameObject PlayAreaHolder;

        public const int MAX_PLAY_AREA_COLUMN_COUNT = 8;
        public const int MAX_PLAY_AREA_ROW_COUNT = 8;

        [Header("Dynamic Play Area Based On Player Count")]
        public bool EnableDynamicPlayArea;
        [Tooltip("Array structure of the Play Area Layout custom visuals, no need to assign here")]
        public HexSnakePlayArea[] PlayAreaRow;//no need to assign in inspector structure is generated based on the play area custom layout we created in the indivisual testing
        [HideInInspector]
        public Vector3 PlayAreaCenterOffset;
        [HideInInspector]
        public Vector3 InitialPlayAreaOffsets;//This will record the starting offset before player count deactivate some parent holder

        public bool ShowValidating;

        private int _playerCount;

        #region Play Area Variables

        [Header("Play Area Setup Variables")]
        public int RowCount = 3;
        public int ColumnCount = 4;
        public float TileWidth = 3.5f;
        public float TileHeight = 4f;

        public int MaxPlayerCount = 40;


        public float PlayerSpawnHeightOffset = 5f; //Player will station in the middle of above the hole before spawn in

        public float StartPositionAdditionalOffset = 0.5f;

        public List<MultiplayerStartingPosition> MultiplayerStartPositions = new List<MultiplayerStartingPosition>();


        #endregion

        #region Holder Variables


        [Header("Holder Variables")]
        public List<GameObject> PlayerPlayAreaList = new List<GameObject>();

        public List<GameObject> RespawningTileList = new List<GameObject>();
        #endregion


        public NASType ComponentType
        {
            get
            {
                return NASType.LevelManager;
            }
        }
        #region Implement Dynamic Play Area variables
        private bool _hasDeserialized = false;
        public void NetSerialise(NetworkWriter writer)
        {
            writer.Write(_playerCount);
        }
        public void NetDeserialise(NetworkReader reader)
        {
            // The value is read before the check, because a skipped read would leave it unread
            // in the stream.
            int playerCount = reader.ReadInt32();
            //Check if the deserialize data had a value a this must be called first before we start generating
            if (_hasDeserialized && !GameState.IsComboServer)
                return;
            ManagePlayingParticipantCount(playerCount);
            _hasDeserialized = true; //mark this deserializaed
        }

        /// <summary>
        /// Update the player count before we serialize
        /// </summary>
        /// <param name="playerCount"></param>
        public void UpdatePlayerCount(int playerCount)
        {
            _playerCount = playerCount;
        }

        /// <summary>
        /// Deactivate the unused play area parent holder depeding on the deserialize logic
        /// </summary>
        /// <param name="playingParticipantCount"></param>
        public void ManagePlayingParticipantCount(int playingParticipantCount)
        {
            //You dont have the right amound of start position
            if (PlayerPlayAreaList == null || PlayerPlayAreaList.Count < playingParticipantCount || MultiplayerStartPositions == null
                || MultiplayerStartPositions.Count < playingParticipantCount)
            {
                return;
            }

            if (EnableDynamicPlayArea)
            {
                // Indices from the player count upward are turned off. For example, 10 players
                // with 40 areas leave 0 to 9 active.
                for (int i = playingParticipantCount; i < PlayerPlayAreaList.Count; i++)
                {
                    PlayerPlayAreaList[i].SetActive(false);
                }
            }

            for (int i = playingParticipantCount; i < MultiplayerStartPositions.Count; i++)
            {
                MultiplayerStartPositions[i].gameObject.SetActive(false);
            }
        }
        #endregion
    }

}
