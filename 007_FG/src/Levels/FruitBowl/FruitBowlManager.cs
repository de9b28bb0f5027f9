/*
 * Holds the scene-side state for the fruit bowl rounds. Awake gathers tiles and fruit spawners
 * from their holder objects, queues the round configs, indexes the UI alerts by sub-round and
 * registers the manager as the ITileBasedGameManager service, which OnDestroy undoes. Start
 * records the lava's resting height, hides every tile and puts the jumbotrons in their default
 * mode. Other code drives the rounds through the exposed collections, the jumbotron and tile
 * helpers, and the two progress flags, which only change through their setters.
 */
using System.Collections.Generic;
using FG.Common;
using Levels.MatchFall;
using Levels.Obstacles;
using Levels.Lava;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Levels.FruitBowl
{
    [System.Serializable]
    public class FruitBowlManager : GameSystem, ITileBasedGameManager
    {
        #region Gameplay Variables

        /// <summary>
        /// Filled in Awake in the order of the _rounds array.
        /// </summary>
        [HideInInspector] public System.Collections.Generic.Queue<FruitBowlRound> RoundsQueue;
        public Dictionary<FruitBowlSubRound, SubRoundUIAlert> SubRoundUIAlertsDict { get => _subRoundUIAlertsDict; }

        [Header("Gameplay Objects")][SpaceAttribute(10)][SerializeField] private GameObject _tileHolder;
        [SerializeField] private GameObject _fruitSpawnersHolder;

        public FruitBowlSpawnableFruitConfig[] SpawnableFruit { get => _spawnableFruit; }
        public COMMON_PrefabSpawnerBase.SpawnerEntry[] DudFruits { get => _dudFruits; }
        public List<MatchFallTile> Tiles { get => _tiles; }
        public COMMON_PrefabSpawnerByRequest[] FruitSpawners { get => _fruitSpawners; }
        public NetworkedActiveStaticObject FloorCollider { get => _floorCollider; }
        public Lava_LavaControllerTweenable Lava { get => _lava; }
        public HashSet<int> CorrectTileIndices { get => _correctTileIndices; }

        [SerializeField] private JumbotronController[] _jumbotrons;
        [SerializeField] private NetworkedActiveStaticObject _floorCollider;
        [SerializeField] private Lava_LavaControllerTweenable _lava;
        [SerializeField] private float _lavaRaisedHeight;

        public float LavaRaisedHeight { get => _lavaRaisedHeight; }
        public float LavaLoweredHeight { get => _lavaLoweredHeight; }

        /// <summary>
        /// Read in Start from the lava visuals' local height, so it holds the starting level and
        /// stays zero until Start runs.
        /// </summary>
        private float _lavaLoweredHeight;
        /// <summary>
        /// Tile indices, matching positions in _tiles, that show the correct fruit; SetTileImages
        /// only adds to this set.
        /// </summary>
        private HashSet<int> _correctTileIndices = new HashSet<int>();

        #endregion

        #region Config Variables

        [Header("Configs")][SpaceAttribute(10)]
        [SerializeField] private FruitBowlRound[] _rounds;
        [SerializeField] private SubRoundUIAlert[] _subRoundUIAlerts;
        [SerializeField] private FruitBowlSpawnableFruitConfig[] _spawnableFruit;
        [SerializeField] private COMMON_PrefabSpawnerBase.SpawnerEntry[] _dudFruits;

        private Dictionary<FruitBowlSubRound, SubRoundUIAlert> _subRoundUIAlertsDict = new Dictionary<FruitBowlSubRound, SubRoundUIAlert>();

        #endregion

        #region Cached Variables

        public bool RevealInProgress { get; private set; } = false;
        public bool TilesVisible { get; private set; } = false;

        private List<MatchFallTile> _tiles;
        private COMMON_PrefabSpawnerByRequest[] _fruitSpawners;

        #endregion

        private void Awake()
        {
            // Tile order is the hierarchy order under _tileHolder, and SetTileImages uses that
            // order as the tile index.
            _tiles = new List<MatchFallTile>(_tileHolder.GetComponentsInChildren<MatchFallTile>());
            _fruitSpawners = _fruitSpawnersHolder.GetComponentsInChildren<COMMON_PrefabSpawnerByRequest>();

            RoundsQueue = new System.Collections.Generic.Queue<FruitBowlRound>(_rounds);

            // Populate Dictionary with data from UI alerts
            foreach (SubRoundUIAlert item in _subRoundUIAlerts)
            {
                // Dictionary.Add throws on a repeated key, so each alert needs its own SubRound.
                _subRoundUIAlertsDict.Add(item.SubRound, item);
            }

            ServiceLocator.Service<ITileBasedGameManager>.Register(this);
        }

        /// <summary>
        /// Runs after Awake; tiles start vanished while TilesVisible keeps its initial false.
        /// </summary>
        private void Start()
        {
            _lavaLoweredHeight = _lava.lavaVisuals.localPosition.y;

            VanishAllTiles();
            ShowJumbotronsDefault();
        }

        private void OnDestroy()
        {
            ServiceLocator.Service<ITileBasedGameManager>.Unregister(this);
        }

        public void ShowJumbotronsDefault()
        {
            foreach (JumbotronController jumbotron in _jumbotrons)
            {
                jumbotron.SetDisplayMode(JumbotronController.JumbotronDisplayMode.Default);
            }
        }
        public void StartJumbotronsCountdown(float duration)
        {
            foreach (JumbotronController jumbotron in _jumbotrons)
            {
                jumbotron.ShowCountdown(duration);
            }
        }
        public void ShowTextOnJumbotrons(string text)
        {
            foreach (JumbotronController jumbotron in _jumbotrons)
            {
                jumbotron.ShowText(text);
            }
        }

        /// <summary>
        /// Tile i gets the image of the fruit at spawnedFruitIndices[i], so the list must not be
        /// longer than the tile list. Example: indices 2, 0, 2 with correctImageIndex 2 mark tiles
        /// 0 and 2 as correct.
        /// </summary>
        public void SetTileImages(List<int> spawnedFruitIndices, int correctImageIndex)
        {
            for (int i = 0; i < spawnedFruitIndices.Count; i++)
            {
                MatchFallTile targetTile = _tiles[i];
                int fruitIndex = spawnedFruitIndices[i];

                TextureUVImageData selectedFruitImageData = _spawnableFruit[fruitIndex].ImageData;

                // The UV offsets go out through InvokeMethodEverywhere with the tile's
                // IndexSetTileImageOffsets.
                targetTile.InvokeMethodEverywhere(targetTile.IndexSetTileImageOffsets, selectedFruitImageData.offsetX, selectedFruitImageData.offsetY);

                if (fruitIndex == correctImageIndex)
                {
                    _correctTileIndices.Add(i);
                }
            }
        }

        /// <summary>
        /// Leaves TilesVisible as it is; callers update that flag themselves.
        /// </summary>
        public void VanishAllTiles()
        {
            for (int i = 0; i < Tiles.Count; i++)
            {
                Tiles[i].VanishTile(true);
            }
        }

        public void SetTilesVisible(bool isVisible)
        {
            TilesVisible = isVisible;
        }
        public void SetRevealInProgress(bool inProgress)
        {
            RevealInProgress = inProgress;
        }
    }
}
