/*
 * Sets up one volleyball arena for the squad size. It initialises the score controllers and reads
 * the size from game state, or from an editor override. It then toggles internal or external
 * walls, keeps one ball or all of them, and hands the ball list to the score controllers.
 * VolleyfallBallData caches each ball's components and links its contact-force script to the group
 * manager. CheckDisableEmptyArena removes every ball from an arena with no players.
 */
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.VolleyFall
{
    [System.Serializable]
    public class VolleyfallBallData
    {
        public GameObject ballObject;
        public COMMON_BallFloorIndicator floorIndicator;
        [HideInInspector] public Collider collider;
        [HideInInspector] public Rigidbody rigidbody;
        [HideInInspector] public MIVAREXNetObject netObject;
        [HideInInspector] public COMMON_VolleyfallBallContactForce contactForce;

        /// <summary>
        /// The contact-force script is looked up on the ball's root object; the other components
        /// are searched in its children.
        /// </summary>
        public void Init(EntityVsGroupManager entityVsGroupManager)
        {
            collider = ballObject.GetComponentInChildren<Collider>();
            rigidbody = ballObject.GetComponentInChildren<Rigidbody>();
            netObject = ballObject.GetComponentInChildren<MIVAREXNetObject>();
            contactForce = ballObject.GetComponent<COMMON_VolleyfallBallContactForce>();
            contactForce.EntityVsGroupManager = entityVsGroupManager;
        }
    }

    public class VolleyfallManager : GameSystemVsMode
    {
        /// <summary>
        /// OneVsOne is 0, not 1. A cast game-state value matching no member fits neither wall nor
        /// ball check, so it gets internal walls and one ball.
        /// </summary>
        public enum SquadSize
        {
            OneVsOne = 0,
            TwoVsTwo = 2,
            ThreeVsThree = 3,
            FourVsFour = 4,
        }

        [SerializeField]
        [Space]
        private bool _useForceSquadSize = false;

        [HideInInspector] public SquadSize squadSize = SquadSize.FourVsFour;

        [SerializeField]
        [ReadOnlyAttribute]
        private int _arenaId;

        public List<VolleyfallScoreController> scoreControllers;

        [SerializeField] private List<GameObject> _internalWalls;
        [SerializeField] private List<GameObject> _externalWalls;
        [SerializeField] private List<VolleyfallBallData> _ballData;

        [SerializeField, ShowIf(nameof(_useForceSquadSize))]
        private SquadSize _forceSquadSize;

        public override void Init(MIVAREXNetObjectManager netObjectManager,
                                    EntityVsGroupManager entityVsGroupManager,
                                    GameRules gameRules, CommonConfig commonConfig)
        {
            base.Init(netObjectManager, entityVsGroupManager, gameRules, commonConfig);

            for (int i = 0; i < scoreControllers.Count; i++)
            {
                scoreControllers[i].InitEntityLogic(_entityVsGroupManager);
            }

            // Read before SetupArena, where the editor override can still replace it.
            squadSize = (SquadSize) GameState.SquadSize;

            SetupArena();
        }

        public void CheckDisableEmptyArena(int playerCount)
        {
            int groupSize = _gameRules.NumPerVsGroup;
            if (groupSize > 0)
            {
                // Example: 10 players in groups of 4 give ceil(2.5) = 3 arenas, ids 0..2. Id 3 or
                // higher loses all its balls. A group size of 0 or less skips the check.
                int maxArenaId = Mathf.CeilToInt((float)playerCount / (float)groupSize);
                if (_arenaId >= maxArenaId)
                {
                    // The score controllers hold this same list, so they see it emptied.
                    DisableBalls(0);
                }
            }
        }

        private void SetupArena()
        {
            if (_useForceSquadSize)
            {
                squadSize = _forceSquadSize; // Used for editor purposes only.
            }
            
            SetupWalls();
            SetupBalls();
        }

        private void SetupWalls()
        {
            // 3v3 and 4v4 use the external walls only; smaller squads use the internal ones.
            bool useNoInternalWalls = squadSize == SquadSize.ThreeVsThree || squadSize == SquadSize.FourVsFour;
            
            foreach (GameObject go in _internalWalls)
            {
                go.SetActive(!useNoInternalWalls);
            }
            
            foreach (GameObject go in _externalWalls)
            {
                go.SetActive(useNoInternalWalls);
            }
        }

        private void SetupBalls()
        {
            bool useMultiball = squadSize == SquadSize.FourVsFour;

            // Every size except 4v4 keeps only the first ball. Removed balls are neither
            // initialised nor handed on.
            if (!useMultiball && _ballData.Count > 1)
            {
                DisableBalls(1);
            }

            foreach (VolleyfallBallData ballData in _ballData)
            {
                ballData.Init(_entityVsGroupManager);
            }
            
            foreach (VolleyfallScoreController scoreController in scoreControllers)
            {
                scoreController.BallData = _ballData;
                scoreController.UseMultiball = useMultiball;
            }

            // Only the first controller initialises the balls, and every controller shares the
            // same list reference.
            scoreControllers[0].InitBalls();
        }

        private void DisableBalls(int numberToKeep)
        {
            if (_ballData.Count > numberToKeep)
            {
                // Walks from the end so that RemoveAt does not shift the indices still to visit.
                for (int i = _ballData.Count - 1; i >= numberToKeep; i--)
                {
                    VolleyfallBallData ballData = _ballData[i];
                    ballData.ballObject.SetActive(false);
                    ballData.floorIndicator.gameObject.SetActive(false);
                    _ballData.RemoveAt(i);
                }
            }
        }
    }
}
