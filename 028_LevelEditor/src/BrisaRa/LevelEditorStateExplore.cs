using BrisaRa.UI;
using MIVAREX.Utility;
using System.Collections.Generic;
using FG.Common.Fraggle;
using FG.Common.Fraggle.EventSystem;
using Albenia.Framework;
using BrisaRa.UI.Core;
using UnityEngine;
using UnityEngine.AI;
using Rewired;

namespace BrisaRa
{
    /// <summary>
    /// Editor state that walks a test character through the course, returning it to its start point
    /// when the state ends.
    /// </summary>
    internal class LevelEditorStateExplore : LevelEditorStatePlay
    {
        public LevelEditorStateExplore(Vector3 startPosition, Vector3 startDirection)
        {
            // Both vectors zero means no start was passed in, so the start is looked up from the
            // placed start platform, then the proxy, then the world origin.
            if (startPosition == Vector3.zero && startDirection == Vector3.zero)
            {
                FG.Common.LevelEditorManager.Instance.GetStartAndEndPlatforms(this, out LevelEditorPlaceableObject startPlatform, out LevelEditorPlaceableObject endPlatform);
                if (startPlatform.IsNotNull())
                {
                    // Takes the spawn transform from the start platform's checkpoint zone, so the
                    // character appears where a real player would.
                    Transform startPos = startPlatform.GetComponentInChildren<LevelEditorCheckpointZone>().GetNextPlayerPosition();
                    _playerStartPosition = startPos.position;
                    _playerStartDirection = startPos.rotation;
                }
                else
                {
                    Transform startPos = Singleton<FG.Common.LevelEditorManagerProxy>.Instance.FirstStartPosition();

                    if (startPos.IsNotNull())
                    {
                        _playerStartPosition = startPos.position;
                        _playerStartDirection = startPos.rotation;
                    }
                    else
                    {
                        GDbg.DebugLogError("Start position couldn't be found via POD or LevelEditorManagerProxy.");

                        // Last resort so the state can still run: spawn at the world origin facing
                        // along +Z.
                        _playerStartPosition = Vector3.zero;
                        _playerStartDirection = Quaternion.LookRotation(Vector3.forward);
                    }
                }
            }
            else
            {
                _playerStartPosition = startPosition;
                // Only the Y angle of the passed direction is used, so the character stays
                // upright; e.g. (30, 90, 0) becomes a 90 degree yaw with no pitch.
                _playerStartDirection = Quaternion.Euler(0, startDirection.y, 0);
            }
        }

        public override void Initialise()
        {
            base.Initialise();
            LevelEditorCheckpointManager.Instance.SetAtLowestPlaceablePoint();

            var progressionManager = FG.Common.LevelEditorManager.Instance;
            progressionManager.EnablePlaceableObjectOptionalColliders(false);

            _playerGameObject = progressionManager.GetPlayerGameObject();

            GDbg.assert(_playerGameObject.IsNotNull(), "No player object.");

            LevelEditorRandomManager randomManager = LevelEditorRandomManager.Instance;
            if (randomManager != null)
            {
                randomManager.GenerateNewSeed();
            }

            // The teleport runs as a callback so it happens only once the local character exists.
            InitializeLocalCharacter(() => TeleportCharacterToStartLocation());
            progressionManager.GameMode.PauseSlimeMovement(false);

            // Input maps 0 and 18 are enabled together for player 0; EnableState repeats this so
            // the maps come back after a menu state changes them.
            HashSet<int> mapsIDsToEnable = new HashSet<int>();
            mapsIDsToEnable.Add(0);
            mapsIDsToEnable.Add(18);
            Singleton<RewiredManager>.Instance.SetActiveMaps(mapsIDsToEnable, 0, false);

            SetCameraAvoidance();

            FG.Common.LevelEditorManager.Instance.SetObjectGridsActive(false);

            FG.Common.LevelEditorManager.Instance.EditorBoundsVisible = true;
            GetFallGuysCharacterInput().enabled = true;
            GetFallGuysCharacterInput().AcceptInput = true;

            progressionManager.UI.SetUIModeToExplore();

            // Geometry hashes are regenerated on every entry, so they reflect whatever was built
            // before this state started.
            LevelEditorGeometryHashUtils.GenerateUniqueHashesForGeometries();

            Events.Broadcaster.Instance.Broadcast(new LevelEditorEnteredExploreModeEvent());
        }

        public override void EnableState()
        {
            base.EnableState();
            FG.Common.LevelEditorManager.Instance.UI.SetUIModeToExplore();

            HashSet<int> mapsIDsToEnable = new HashSet<int>();
            mapsIDsToEnable.Add(0);
            mapsIDsToEnable.Add(18);
            Singleton<RewiredManager>.Instance.SetActiveMaps(mapsIDsToEnable, 0, false);
        }


        public override void DisableState(FG.Common.ILevelEditorState nextState)
        {
            base.DisableState(nextState);

            // Only a move to the reticle build state counts as going from explore to build; other
            // next states send no event.
            if (nextState is LevelEditorStateReticle)
            {
                Events.Broadcaster.Instance.Broadcast(new LevelEditorEnteredBuildModeFromExploreModeEvent());
            }
        }

        public override void ProcessInput()
        {
            base.ProcessInput();

            var progressionManager = FG.Common.LevelEditorManager.Instance;

            progressionManager.Camera.Director.HandlePlayerCameraControls();

            // Either button (111 or 57) switches to build mode, and the StateChange input is
            // consumed so no other handler acts on the same press.
            if (Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, 111, LevelEditorInputPriorityController.Classification.StateChange) || Singleton<LevelEditorInputPriorityController>.Instance.GetButtonDown(_rewiredPlayer, 57, LevelEditorInputPriorityController.Classification.StateChange))
            {
                Singleton<LevelEditorInputPriorityController>.Instance.Consume(LevelEditorInputPriorityController.Classification.StateChange);
                AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeBuildMode, Vector3.zero);
                LevelEditorEventController.Instance.ChangeMode(LevelEditorEventController.EditorModes.Build);
                progressionManager.ReplaceCurrentLevelEditorState(new LevelEditorStateReticle(progressionManager.Camera.GetReticleStateCameraDirection()), true);
                // The character is removed after the state is replaced and is sent back to its
                // start point for the next explore session.
                UninitializeLocalCharacter(() => TeleportCharacterToStartLocation());
            }
        }

        private void TeleportCharacterToStartLocation()
        {
            _characterController.TeleportMotorFunction.RequestTeleport(_playerStartPosition, _playerStartDirection);
        }

        public override void Teardown(FG.Common.ILevelEditorState nextState)
        {
            // Uninitialise before the base teardown so the character is returned to its start
            // while the base state is still intact.
            UninitializeLocalCharacter(() => TeleportCharacterToStartLocation());
            base.Teardown(nextState);
        }

        public static void PreparePerformanceCapture()
        {
        }
    }
}
