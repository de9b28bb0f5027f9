/*
 * Lets the local player jump around testbed areas with arrow keys. Init activates the entries
 * enabled in _data, in the data's order, lays them side by side and picks the start entry, while
 * the spawn hook finds the local player. Left and right arrows step through spawn points and up
 * and down through sections. LeftAlt with left or right switches entries. Every move goes through
 * Teleport, which places the player and recenters the camera.
 */
using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;
using BrisaRa;
using FG.Common;

namespace Levels.Testbed {
    public class TestbedManager : GameSystem {
        public static TestbedManager Instance;

        [SerializeField]
        private TestbedSO _data;

        [SerializeField]
        private List<TestbedEntry> _testbedEntries = new List<TestbedEntry>();

        [SerializeField]
        private float _testbedWidth = 70f;

        private FallGuysCharacterController _localPlayer;
        private CameraDirector _cameraDirector;
        private bool _init;

        private List<TestbedEntry> _curatedEntries = new List<TestbedEntry>();

        private int _currentIndex;

        /// <summary>
        /// Needs at least one curated entry; with none, indexing throws.
        /// </summary>
        private TestbedEntry CurrentTestbedEntry { get { return _curatedEntries[_currentIndex]; } }

        public override void Init(MIVAREXNetObjectManager netObjectManager, EntityVsGroupManager entityVsGroupManager,
            GameRules gameRules, CommonConfig commonConfig) {
            base.Init(netObjectManager, entityVsGroupManager, gameRules, commonConfig);
            _netObjectManager.OnPlayerSpawned += OnPlayerSpawned;
            _cameraDirector = FindObjectOfType<CameraDirector>();
            // Entries are gathered only on the first Init, so a repeated Init does not add them
            // twice.
            if (!_init) {
                InitTestbedEntries();
                _init = true;
            }

            Instance = this;
        }

        protected virtual void OnDestroy() {
            if (_netObjectManager != null) { _netObjectManager.OnPlayerSpawned -= OnPlayerSpawned; }

            Instance = null;
        }

        protected virtual void OnPlayerSpawned(MIVAREXNetObject pNetObject, uint playerID, FG_NetworkID playerNetworkID,
            string accountId, string platformId, string playerName, string playerGeneratedName, uint squadId,
            int teamId, string partyId, int playerVsGroupId, bool accessoryEnabled,
            CustomisationSelections customisationSelections) {
            if (_localPlayer != null) return;
            if (playerNetworkID == Singleton<GlobalGameStateClient>.Instance.GetLocalClientNetworkID()) {
                _localPlayer = pNetObject.FGCharacterController;
            }

            // Runs for every spawn until the local player is set, including other players' spawns;
            // Teleport does nothing until then.
            Teleport(CurrentTestbedEntry.GetTeleportPosition());
        }

        private void Update() {
            // Only one action per frame: the else-if chain takes the first arrow pressed, in the
            // order right, left, up, down.
            if (GameState.HasGameClient) {
                if (Input.GetKeyDown(KeyCode.RightArrow)) {
                    if (Input.GetKey(KeyCode.LeftAlt)) { SwitchToNextTestbedEntry(); }
                    else { Teleport(CurrentTestbedEntry.GetNextStepPosition()); }
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                    if (Input.GetKey(KeyCode.LeftAlt)) { SwitchToPreviousTestbedEntry(); }
                    else { Teleport(CurrentTestbedEntry.GetPreviousStepPosition()); }
                }
                else if (Input.GetKeyDown(KeyCode.UpArrow)) { Teleport(CurrentTestbedEntry.GetNextSectionPosition()); }
                else if (Input.GetKeyDown(KeyCode.DownArrow)) { Teleport(CurrentTestbedEntry.GetPreviousSectionPosition()); }
            }
        }

        /// <summary>
        /// Does nothing without a game client or before the local player is known. Otherwise it
        /// sets the position with identity rotation and recenters the camera.
        /// </summary>
        private void Teleport(Vector3 position) {
            if (GameState.HasGameClient && _localPlayer != null) {
                _localPlayer.CachedTransform.SetPositionAndRotation(position, Quaternion.identity);
                _cameraDirector.ForceRecenterToHeading();
            }
        }

        /// <summary>
        /// The default NewEntry keeps the current entry. Any other ID switches first, which resets
        /// the cursor and teleports, and then the requested step is teleported to.
        /// </summary>
        public void TeleportToSpecificStep(int section, int spawnIndex,
            TestbedSO.TestbedEnum id = TestbedSO.TestbedEnum.NewEntry) {
            if (id != TestbedSO.TestbedEnum.NewEntry) { SwitchToTestbed(id); }

            Teleport(CurrentTestbedEntry.GetSpecificStepPosition(section, spawnIndex));
        }

        /// <summary>
        /// Every scene entry starts inactive, and only those enabled in the data and found in the
        /// scene are shown again. If several enabled testbeds have Init set, the last one becomes
        /// current; with none, index 0 is used.
        /// </summary>
        private void InitTestbedEntries() {
            foreach (var testbedEntry in _testbedEntries) { testbedEntry.gameObject.SetActive(false); }

            foreach (var testbed in _data.Data) {
                if (testbed.Enabled) {
                    var entry = _testbedEntries.Find(candidate => candidate.ID == testbed.ID);
                    if (entry != null) {
                        _curatedEntries.Add(entry);
                        if (testbed.Init) { _currentIndex = _curatedEntries.Count - 1; }
                    }
                    else { GDbg.DebugLogError("The testbed entry with ID " + testbed.ID + " is not located in the scene."); }
                }
            }

            // Centres the row on zero: with 3 entries and width 70, displacement is 1.5 * 70 - 35
            // = 70, so the values passed are -70, 0 and 70. With 2 entries they are -35 and 35.
            float horizontalDisplasment = ((_curatedEntries.Count / 2f) * _testbedWidth) - (_testbedWidth / 2f);
            for (int i = 0; i < _curatedEntries.Count; i++) {
                _curatedEntries[i].transform.ModifyPosition(i * _testbedWidth - horizontalDisplasment);
                _curatedEntries[i].gameObject.SetActive(true);
            }
        }

        private void SwitchToPreviousTestbedEntry() {
            var index = _currentIndex - 1;
            if (index < 0) { index += _curatedEntries.Count; }

            SwitchToTestbedAtIndex(index);
        }

        private void SwitchToNextTestbedEntry() {
            var index = _currentIndex + 1;
            index %= _curatedEntries.Count;

            SwitchToTestbedAtIndex(index);
        }

        /// <summary>
        /// Resets the new entry's cursor so it starts at section 0, spawn 0.
        /// </summary>
        private void SwitchToTestbedAtIndex(int index) {
            if (index < 0 || index >= _curatedEntries.Count) {
                GDbg.DebugLogError(string.Format(
                    "Cannot switch to desired entry. Index {0} is out of bounds (should be between 0 and {1}).", index,
                    _curatedEntries.Count));
                return;
            }

            _currentIndex = index;
            CurrentTestbedEntry.ResetValues();
            Teleport(CurrentTestbedEntry.GetTeleportPosition());
        }

        /// <summary>
        /// An ID not among the curated entries gives a null match and index -1, which
        /// SwitchToTestbedAtIndex logs as out of bounds.
        /// </summary>
        public void SwitchToTestbed(TestbedSO.TestbedEnum id) {
            var entry = _curatedEntries.Find(candidate => candidate.ID == id);
            var index = _curatedEntries.IndexOf(entry);

            SwitchToTestbedAtIndex(index);
        }
    }
}
