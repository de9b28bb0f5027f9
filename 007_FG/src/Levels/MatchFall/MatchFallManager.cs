/*
 * Runs the tile-matching floor round by round. When seeded randomisation hands it an FGRandom, it
 * pre-generates every round's tile image layout. Later, SetRoundData makes one round current,
 * paints each tile, records which tile positions show the winning image and loads that image onto
 * every jumbotron; it is called directly, or on clients through the StartSubRoundEvent broadcast.
 * The jumbotrons stay in default mode until ShowJumbotronsWinningImage switches them to the image,
 * and RevealInProgress follows whichever of the two display calls ran last. InitRounds has to run
 * before SetRoundData, because SetRoundData reads each round's generated index list.
 */
using System.Collections.Generic;
using FG.Common;
using UnityEngine;
using UnityEngine.Serialization;
using Events;
using static FG.Common.CommonEvents;
using Levels.Obstacles;
using Random = UnityEngine.Random;
using System.Text;


namespace Levels.MatchFall
{
    public class MatchFallManager : GameSystem, ITileBasedGameManager, ISeededRandomisable
    {
        public MatchFallRound CurrentRound { get; private set; }
        public bool RevealInProgress { get; private set; }

        
        [SerializeField] private NetworkedActiveStaticObject _floorCollider;
        [SerializeField] private List<JumbotronController> _jumbotrons;
        [FormerlySerializedAs("Tiles")] [SerializeField] private List<MatchFallTile> _tiles;
        [SerializeField] private List<MatchFallRound> _rounds;

        [Header("Phase Timings")]
        public float RoundIntermissionTime = 1.0f;
        public float TileFadeTime = 1.0f;
        public float TileRespawnTime = 3f;
        
        public List<MatchFallTile> Tiles => _tiles;
        public List<MatchFallRound> Rounds => _rounds;
        public HashSet<int> CorrectTileIndices => _correctAnswerIndexes;
        public NetworkedActiveStaticObject FloorCollider => _floorCollider;

        private HashSet<int> _correctAnswerIndexes = new HashSet<int>();
        private TextureUVImageData _winningImage;
        
        public bool TilesVisible => true;

        private void Awake()
        {
            // Registered as the ITileBasedGameManager service; OnDestroy unregisters the same
            // instance.
            ServiceLocator.Service<ITileBasedGameManager>.Register(this);

            // Only non-server instances listen for StartSubRoundEvent, so on the server no round
            // data is set by this event and SetRoundData has to be called directly.
            if (!GameState.IsGameServer)
            {
                Broadcaster.Instance.Register<StartSubRoundEvent>(HandleServerMessageStartSubRound);
            }
        }

        private void OnDestroy()
        {
            ServiceLocator.Service<ITileBasedGameManager>.Unregister(this);
            
            if (!GameState.IsGameServer)
            {
                Broadcaster.Instance.Deregister<StartSubRoundEvent>(HandleServerMessageStartSubRound);
            }
        }

        private void Start()
        {
            ShowJumbotronsDefault();
        }

        public string HandleRandomisation(FGRandom rand)
        {
            return InitRounds(rand);
        }
        
        string InitRounds(FGRandom random)
        {
            // Rounds draw from the one FGRandom in list order, so adding, removing or reordering
            // rounds changes the layout of every later round. The returned log reads like
            // "----Round 1 tiles have image indices: 3, 0, 3, 0, ", and each entry keeps a
            // trailing comma.
            var sbLog = new StringBuilder(string.Format("[{0}] Seeded random tile image selection:", typeof(MatchFallManager)));

            // Generate random tile images per round
            for(int i = 0; i < _rounds.Count; ++i)
            {
                _rounds[i].GenerateRandomTileImages(Tiles.Count, random);

                sbLog.Append(string.Format("\n----Round {0} tiles have image indices: ", i + 1));
                
                foreach (int index in _rounds[i].TileSpriteIndices)
                {
                    sbLog.Append(string.Format("{0}, ", index));
                }
            }

            return sbLog.ToString();
        }

        public void HandleServerMessageStartSubRound(StartSubRoundEvent evt)
        {
            SetRoundData(evt.SubRoundIndex);
        }

        public void SetRoundData(int roundIdx)
        {
            // CurrentRound is assigned first because SetTileImages and SetWinningImage look images
            // up through CurrentRound.TileImages. An index outside _rounds throws.
            CurrentRound = _rounds[roundIdx];
            // This is the same set instance that CorrectTileIndices hands out, so anyone holding
            // it sees it emptied and refilled here.
            _correctAnswerIndexes.Clear();
            SetTileImages(_rounds[roundIdx]);
            SetWinningImage(_rounds[roundIdx]);
        }

        private void SetTileImages(MatchFallRound round)
        {
            // Tile i shows image TileSpriteIndices[i]. CorrectAnswerIndex is an image index, not a
            // tile index, so every tile carrying that image is recorded: indices 2,5,2,5 with
            // CorrectAnswerIndex 5 give correct tiles {1, 3}. The round's list must hold at least
            // Tiles.Count entries.
            for (int i = 0; i < Tiles.Count; i++)
            {
                var tile = Tiles[i];
                var tileImageIndex = round.TileSpriteIndices[i];
                var tileImageData = CurrentRound.TileImages[tileImageIndex];
                
                tile.SetTileImage(tileImageData);
                if (tileImageIndex.Equals(round.CorrectAnswerIndex))
                {
                    _correctAnswerIndexes.Add(i);
                }
            }
        }

        private void SetWinningImage(MatchFallRound round)
        {
            // Only loads the sprite onto the jumbotrons; they keep their current display mode
            // until ShowJumbotronsWinningImage is called.
            _winningImage = CurrentRound.TileImages[round.CorrectAnswerIndex];
            SetJumbotronsWinningImage(_winningImage);
        }

        public void ShowJumbotronsDefault()
        {
            foreach (var jumbotron in _jumbotrons)
            {
                jumbotron.SetDisplayMode(JumbotronController.JumbotronDisplayMode.Default);
            }
            RevealInProgress = false;
        }

        public void StartJumbotronCountdown(float countdownDuration)
        {
            foreach (var jumbotron in _jumbotrons)
            {
                jumbotron.ShowCountdown(countdownDuration);
            }
        }

        public void SetJumbotronsWinningImage(TextureUVImageData sprite)
        {
            foreach (var jumbotron in _jumbotrons)
            {
                jumbotron.SetScreenSprite(sprite);
            }
        }

        public void ShowJumbotronsWinningImage()
        {
            foreach (var jumbotron in _jumbotrons)
            {
                jumbotron.SetDisplayMode(JumbotronController.JumbotronDisplayMode.Image);
            }

            RevealInProgress = true;
        }
    }
}
