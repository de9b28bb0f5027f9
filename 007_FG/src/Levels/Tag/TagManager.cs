/*
 * Base for tag-mode game systems that gives each spawned player or bot the mode's accessory and
 * keeps enabling and disabling in one place. Init subscribes to the net object manager's player
 * and NPC spawn events, and OnDestroy unsubscribes. Each spawn calls SetupAccessory, which selects
 * the accessory type named by the subclass and enables it when the spawn flag is set.
 * EnableAccessory and DisableAccessory set the flag and score value, then call the subclass hooks
 * only while the game is playing, so setup before play triggers no effects.
 */
using MIVAREX.Utility;
using UnityEngine;
using FG.Common;
using FG;

namespace Levels.Tag
{
    /// <summary>
    /// Handles the tagging services for tag-based networking games.
    /// </summary>
    public abstract class TagManager : GameSystem
    {
        [SerializeField]
        [DefaultToFirstInstance(typeof(CharacterVfxSO))]
        protected CharacterVfxSO _vfx;

        /// <summary>
        /// Subclasses move the accessory between the two characters, so argument order matters.
        /// </summary>
        public abstract void ExecuteTag(FallGuysCharacterController victim, FallGuysCharacterController recipient);

        public abstract TagAccessory.AccessoryType AccessoryType();

        public abstract void OnAccessoryEnabledDuringGamePlay(FallGuysCharacterController fgcc);
        public abstract void OnAccessoryDisabledDuringGamePlay(FallGuysCharacterController fgcc);

        public override void Init(MIVAREXNetObjectManager netObjectManager, FG.Common.EntityVsGroupManager entityVsGroupManager, FG.Common.GameRules gameRules, CommonConfig commonConfig)
        {
            base.Init(netObjectManager, entityVsGroupManager, gameRules, commonConfig);

            _netObjectManager.OnPlayerSpawned += OnPlayerSpawned;
            _netObjectManager.OnNPCSpawned += OnNPCSpawned;
        }

        protected virtual void OnDestroy()
        {
            // Guards the case where the manager reference is null, for example if this is
            // destroyed before Init ran.
            if (_netObjectManager != null)
            {
                _netObjectManager.OnPlayerSpawned -= OnPlayerSpawned;
                _netObjectManager.OnNPCSpawned -= OnNPCSpawned;
            }
        }

        protected virtual void OnPlayerSpawned(MIVAREXNetObject pNetObject, uint playerID, FG_NetworkID playerNetworkID, string accountId, string platformId, string playerName, string playerGeneratedName, uint squadId, int teamId, string partyId, int playerVsGroupId, bool accessoryEnabled, CustomisationSelections customisationSelections)
        {
            SetupAccessory(pNetObject.FGCharacterController, accessoryEnabled);
        }

        private void OnNPCSpawned(MIVAREXNetObject pNetObject, uint playerID, string botName, bool accessoryEnabled, int teamID, uint squadID, CustomisationSelections customisationSelections)
        {
            SetupAccessory(pNetObject.FGCharacterController, accessoryEnabled);
        }

        /// <summary>
        /// SetActiveTagAccessory runs before ActiveTagAccessory is read, so ScoreValue comes from
        /// the newly selected accessory. Passing that same ScoreValue back into EnableAccessory
        /// enables the accessory without changing its score.
        /// </summary>
        private void SetupAccessory(FallGuysCharacterController character, bool tailEnabled)
        {
            character.SetActiveTagAccessory(AccessoryType());
            if (tailEnabled)
            {
                int newScoreValue = character.ActiveTagAccessory.ScoreValue;
                EnableAccessory(character, newScoreValue);
            }
        }

        /// <summary>
        /// By default the name shows green when the active accessory is enabled and red when it is
        /// not.
        /// </summary>
        [Header("Player Name Colours")]

        [SerializeField]
        private Color _hasAccessoryNameColor = Color.green;
        [SerializeField]
        private Color _noAccessoryNameColor = Color.red;

        /// <summary>
        /// The colour of the player's name above their head.
        /// </summary>
        public Color NameColourForPlayer(FallGuysCharacterController fgcc) { return fgcc.ActiveTagAccessory.AccessoryEnabled ? _hasAccessoryNameColor : _noAccessoryNameColor; }

        /// <summary>
        /// Convenience method to assert the enabling of an accessory of some kind
        /// </summary>
        public void EnableAccessory(FallGuysCharacterController fgcc, int newScoreValue)
        {
            fgcc.ActiveTagAccessory.AccessoryEnabled = true;
            fgcc.ActiveTagAccessory.ScoreValue = newScoreValue;
            
            // Hooks fire only during play, so accessories granted at spawn or before the round
            // starts produce no effects.
            if (GameState.IsGamePlaying)
                OnAccessoryEnabledDuringGamePlay( fgcc );
        }

        /// <summary>
        /// Convenience method to assert the disabling of an accessory of some kind
        /// </summary>
        public void DisableAccessory(FallGuysCharacterController fgcc, int newScoreValue)
        {
            // Mirrors EnableAccessory: the state is set whether or not the game is playing, and
            // only the hook is skipped outside play.
            fgcc.ActiveTagAccessory.AccessoryEnabled = false;
            fgcc.ActiveTagAccessory.ScoreValue = newScoreValue;
            
            if (GameState.IsGamePlaying)
                OnAccessoryDisabledDuringGamePlay( fgcc );
        }
        
        [SerializeField] public string startTaggedText = "";
        [SerializeField] public string startUntaggedText = "";
        [SerializeField] public string taggedText = "";
        [SerializeField] public string untaggedText = "";
    }
}
