/*
 * Describes one level-editor game mode as a ScriptableObject asset: menu order, carousel data,
 * localisation keys, player capacity ranges, start floor height, prefabs to spawn, map size and
 * skybox list. SetGameModeRulebookValues copies these settings into the shared
 * LevelEditorOptionsSingleton. Most capacity values are filled in only while the shared value is
 * still -1, and an unset inspector value logs a warning. HasParserData answers from that shared
 * state and from the current level config, not from the asset's own fields. While the asset is
 * enabled it listens for StartPositionsChangedEvent and caps the capacity at the number of start
 * positions. The subclasses override the rulebook and parser methods to add mode-specific options.
 */
namespace Albenia.LevelEditor.Runtime
{
    using System.Collections.Generic;
    using FG.Common;
    using FG.Common.Fraggle;
    using LevelOptionsDataParsers;
    using MIVAREX.Utility;
    using Events;
    using UnityEngine;
    using Albenia.Framework;

    [CreateAssetMenu(fileName = "Game Mode Config", menuName = "Albenia/Scriptable Objects/Game Mode Config")]
    public class GameModeData : ScriptableObject, IOrderableMenuItem
    {

        #region Fields

        /// <summary>
        /// Read-only in the inspector; exposed as ID and included in every warning that
        /// SetGameModeRulebookValues logs.
        /// </summary>
        [SerializeField, ReadOnly] private string id;
        [SerializeField, Tooltip("Determines which order to show this theme in the menu")] private int menuPriority;
        [SerializeField] private FraggleCommonManager.CarouselItemData carouselItemData = null;

        [Header("Localisation")]
        [SerializeField] private string _gameModeTitleKey;
        [SerializeField] private string _gameModeDescriptionKey;
        [SerializeField] private string _gameModeObjectiveKey;
        [SerializeField] private string _gameModeObjective = string.Empty;
        [SerializeField] private string _gameModeObjectiveLocKey = string.Empty;
        /// <summary>
        /// Copied into the shared options only when not null; otherwise a warning is logged and the
        /// shared criteria are left unchanged.
        /// </summary>
        [SerializeField] private LevelEditorOptionsSingleton.Criteria[] _completionCriteria = null;

        [Header("Background fog")]
        [SerializeField, Tooltip("If the fog within the background object should be active or not")] private bool activeFog = true;

        [Header("Rulebook content")]
        [SerializeField, Tooltip("Rulebook content scriptable object to determine rulebook values.")] private RulebookMenuContentDefinition _rulebookContentDefinition = null;

        [Header("Player Min Capacity")]
        public int LowerMinCapacity = -1;
        public int UpperMinCapacity = -1;
        [Tooltip("Enter the value that the 'next/previous' arrow will skip by.")]
        public int MinCapacityStep = -1;
        [Tooltip("Enter the value that the Min capacity will default to.")]
        public int DefaultMinCapacity = 40;

        [Header("Player Capacity")]
        public int LowerMaxCapacity = -1;
        public int UpperMaxCapacity = -1;
        [Tooltip("Enter the value that the 'next/previous' arrow will skip by.")]
        public int MaxCapacityStep = -1;
        [Tooltip("Enter the value that the capacity will default to.")]
        public int DefaultMaxCapacity = 60;

        [Header("Start Floor")]
        [Tooltip("Enter the height the start floor will spawn at.")]
        public float _startFloorHeight = -1;

        [SerializeField]
        public bool MoveKillPlane = false;

        [SerializeField]
        private GameObject[] _instantiateObjects = null;

        [SerializeField]
        private Vector3 _mapSize = new Vector3(510, 329, 634);

        [SerializeField]
        private bool _timedOutTest = false;

        [SerializeField]
        private SkyboxDefinitionList _skyboxDefinitions = null;

        /// <summary>
        /// Only read through DefaultValue; this class never changes it.
        /// </summary>
        private float defaultValue = 0.5f;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Each access resolves the singleton again, so every game mode asset reads and writes the
        /// same shared options object.
        /// </summary>
        private static LevelEditorOptionsSingleton LevelEditorOptions
        {
            get => Singleton<LevelEditorOptionsSingleton>.Instance;
        }

        public string GameModeObjective => _gameModeObjective;

        public GameObject[] InstantiateObjects => _instantiateObjects; 

        public LevelEditorOptionsSingleton.Criteria[] GameModeCompletionCriteria => _completionCriteria; 

        public string ID => id;

        public virtual bool IsGameModeEnabled => true;

        public int MenuPriority => menuPriority;

        public FraggleCommonManager.CarouselItemData CarouselItemData => carouselItemData;

        public bool ActiveFog => activeFog;

        public SkyboxDefinitionList SkyboxDefinitions => _skyboxDefinitions;

        public bool TimedOutTest => _timedOutTest;

        public string GameModeTitleLocKey => _gameModeTitleKey;

        public string GameModeDescLocKey => _gameModeDescriptionKey;

        public string GameModeObjectiveLocKey => _gameModeObjectiveKey;

        public float DefaultValue => defaultValue;

        /// <summary>
        /// Depends on the shared current max capacity rather than on this asset. It becomes true
        /// once a value other than -1 is stored, for example by SetGameModeRulebookValues.
        /// </summary>
        public bool HasPlayerCapacity => LevelEditorOptions.CurrentMaxCapacityValue != -1;

        public bool HasTimeLimit
        {
            get
            {
                // Without a current level config there is nothing to check, so the option counts
                // as absent.
                if (!LevelEditorManagerProxy.HasCurrentLevelConfig()) return false;

                // Only the key's presence matters; the stored value is not inspected.
                return LevelEditorManagerProxy.CurrentLevel.Config.ContainsKey("time_limit_seconds");
            }
        }

        public bool HasQualifyingPercentage
        {
            get
            {
                if (!LevelEditorManagerProxy.HasCurrentLevelConfig()) return false;

                return LevelEditorManagerProxy.CurrentLevel.Config.ContainsKey("qualification_percentage");
            }
        }

        public Vector3 MapSize => _mapSize;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Instantiates each prefab in _instantiateObjects once, in array order, and returns the
        /// new instances for the caller to own. An empty array gives an empty list.
        /// </summary>
        public List<GameObject> Configure()
        {
            List<GameObject> lstInstantiatedObjects = new List<GameObject>(_instantiateObjects.Length);
            for (int i = 0; i < _instantiateObjects.Length; i++)
            {
                lstInstantiatedObjects.Add(UnityEngine.Object.Instantiate(_instantiateObjects[i]));
            }

            return lstInstantiatedObjects;
        }

        /// <summary>
        /// The order matters: the defaults are written before the current values fall back to them,
        /// so a fresh editor session gets the asset's defaults, while values already in the shared
        /// options are kept.
        /// </summary>
        public virtual void SetGameModeRulebookValues()
        {
            // The rulebook UI content is pushed only inside the level editor; the option values
            // below are written in every case.
            if (Singleton<FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                LevelEditorManager.Instance.UI.SetRulebookContent(_rulebookContentDefinition);
            }

            // Set the Max Capacity
            if (UpperMaxCapacity != -1)
            {
                // The asset's upper limit is written only when the shared value is still -1, so an
                // upper limit already stored is not replaced.
                if (LevelEditorOptions.UpperMaxCapacityValue == -1)
                {
                    LevelEditorOptions.UpperMaxCapacityValue = UpperMaxCapacity;
                }
            }
            else
            {
                GDbg.DebugLogWarning($"Max Capacity not set for {id} scriptable object.");
            }
            if (LowerMaxCapacity == -1)
            {
                GDbg.DebugLogWarning($"Lower Max Capacity not set for {id} scriptable object.");
            }
            else if (!LevelEditorOptions.maxCapacityNew.lowerLimit.HasValue)
            {
                // The lower limit is set once; a limit already present in the shared options is
                // kept.
                LevelEditorOptions.maxCapacityNew.lowerLimit = LowerMaxCapacity;
            }
            
            if (DefaultMaxCapacity != -1)
            {
                if (LevelEditorOptions.DefaultMaxCapacityValue == -1)
                {
                    LevelEditorOptions.DefaultMaxCapacityValue = DefaultMaxCapacity;
                }

                if (UpperMaxCapacity == -1)
                {
                    // This write does not check the shared value. Example: UpperMaxCapacity -1 and
                    // DefaultMaxCapacity 60 give UpperMaxCapacityValue 60, even if the shared
                    // value held something else.
                    LevelEditorOptions.UpperMaxCapacityValue = DefaultMaxCapacity;
                }
            }
            else
            {
                GDbg.DebugLogWarning($"Default Capacity is not set for {id} scriptable object.");
            }

            if (UpperMaxCapacity != -1)
            {
                // The soft lock uses UpperMaxCapacity when it is set and otherwise
                // DefaultMaxCapacity. Example: Upper -1, Default 60 gives a soft lock of 60. With
                // both at -1 the soft lock is left untouched.
                Singleton<LevelEditorOptionsSingleton>.Instance.MaxCapacitySoftLockValue = UpperMaxCapacity;
            }
            else if (DefaultMaxCapacity != -1)
            {
                Singleton<LevelEditorOptionsSingleton>.Instance.MaxCapacitySoftLockValue = DefaultMaxCapacity;
            }

            if (MaxCapacityStep != -1)
            {
                LevelEditorOptions.MaxCapacityIncrementValue = MaxCapacityStep;
            }
            else
            {
                GDbg.DebugLogWarning($"Capacity step is not set for {id} scriptable object.");
            }

            if (LevelEditorOptions.CurrentMaxCapacityValue == -1)
            {
                // This runs after the default is stored, so a fresh session starts at the default.
                // Example: current -1 and default 60 give a current value of 60.
                LevelEditorOptions.CurrentMaxCapacityValue = LevelEditorOptions.DefaultMaxCapacityValue;
            }

            // Set the MinCapacity
            if (UpperMinCapacity != -1)
            {
                if (LevelEditorOptions.UpperMinCapacityValue == -1)
                {
                    LevelEditorOptions.UpperMinCapacityValue = UpperMinCapacity;
                }
            }
            else
            {
                GDbg.DebugLogWarning($"Min Capacity not set for {id} scriptable object.");
            }
            if (!LevelEditorOptions.minCapacityNew.lowerLimit.HasValue)
            {
                // Copied whenever the shared lower limit has no value, including when
                // LowerMinCapacity is -1.
                LevelEditorOptions.minCapacityNew.lowerLimit = LowerMinCapacity;
            }

            if (DefaultMinCapacity != -1)
            {
                if (LevelEditorOptions.DefaultMinCapacityValue == -1)
                {
                    LevelEditorOptions.DefaultMinCapacityValue = DefaultMinCapacity;
                }
                if (UpperMinCapacity == -1)
                {
                    LevelEditorOptions.UpperMinCapacityValue = DefaultMinCapacity;
                }
            }
            else
            {
                GDbg.DebugLogWarning($"Default Capacity is not set for {id} scriptable object.");
            }
            if (MinCapacityStep != -1)
            {
                LevelEditorOptions.MinCapacityIncrementValue = MinCapacityStep;
            }
            else
            {
                GDbg.DebugLogWarning($"Capacity step is not set for {id} scriptable object.");
            }

            if (LevelEditorOptions.CurrentMinCapacityValue == -1)
            {
                // This mirrors the max-capacity case: an unset current minimum takes the default
                // that was stored just above.
                LevelEditorOptions.CurrentMinCapacityValue = LevelEditorOptions.DefaultMinCapacityValue;
            }

            if (_completionCriteria.IsNotNull())
            {
                LevelEditorOptions.CompletionCriteria = _completionCriteria;
            }
            else
            {
                GDbg.DebugLogWarning($"Completion Criteria is not set for {id} scriptable object.");
            }

            LevelEditorOptions.SetRulebookUIFieldsFromCMS();

            if (_startFloorHeight != -1)
            {
                LevelEditorOptions.StartFloorSpawnHeight = _startFloorHeight;
            }
            else
            {
                GDbg.DebugLogWarning($"Start floor height is not set for {id} scriptable object.");
            }

            LevelEditorOptions.FogPresent = activeFog;

            // The skybox options and their default come from the asset's list. The current skybox
            // is the list entry that matches the active theme's SkyboxId.
            LevelEditorOptions.skyboxOptionsNew.Options = _skyboxDefinitions.SkyboxSettings;
            LevelEditorOptions.skyboxOptionsNew.defaultValue = _skyboxDefinitions.DefaultSetting;
            LevelEditorOptions.CurrentSkyboxOption = _skyboxDefinitions.GetSkyboxSetting(ThemeManager.CurrentThemeData.SkyboxId);
        }

        /// <summary>
        /// Maps each parser type to the matching shared-state check. Any other type returns false
        /// here, and the subclasses add their own types in front of this result.
        /// </summary>
        public virtual bool HasParserData(LevelEditorOptionsDataParserGatherer.OptionSetParserType data)
        {   
            switch (data)
            {
                case LevelEditorOptionsDataParserGatherer.OptionSetParserType.MaxCapacityData:
                    return HasPlayerCapacity;
                case LevelEditorOptionsDataParserGatherer.OptionSetParserType.TimeLimitData:
                    return HasTimeLimit;
                case LevelEditorOptionsDataParserGatherer.OptionSetParserType.QualifyingPercentageData:
                    return HasQualifyingPercentage;
            }

            return false;
        }

        /// <summary>
        /// Returns true if slime enabled false otherwise.
        /// </summary>
        public virtual bool IncludesSlime()
        {
            return false;
        }

        /// <summary>
        /// Registering on enable and deregistering on disable keeps the handler attached only while
        /// the asset is loaded.
        /// </summary>
        private void OnEnable()
        {
            Broadcaster.Instance.Register<StartPositionsChangedEvent>(StartPositionsChanged);
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Deregister<StartPositionsChangedEvent>(StartPositionsChanged);
        }

        /// <summary>
        /// Capacity and winners soft locks both follow the start position count. The clamp can only
        /// lower the current max. Example: 30 positions with a current max of 60 give 30, while 80
        /// positions leave it at 60.
        /// </summary>
        private void StartPositionsChanged(StartPositionsChangedEvent changeEvent)
        {
            LevelEditorOptions.MaxCapacitySoftLockValue = changeEvent.StartPositions;
            LevelEditorOptions.NoOfWinnersSoftLockValue = changeEvent.StartPositions;
            LevelEditorOptions.CurrentMaxCapacityValue = Mathf.Clamp(changeEvent.StartPositions, 0, LevelEditorOptions.CurrentMaxCapacityValue);
        }

        #endregion Methods
    }
}
