/*
 * A level editor variant of the global game state client. It registers networked prefabs after
 * dropping null entries, chooses the first game state from the saved environment and the process
 * role, and drives the state machine with Unity's frame and fixed time steps. Entering the level
 * editor state also switches the view into editor mode, so the view starts tracking time.
 */
using System.Collections.Generic;
using UnityEngine;
using FG.Common;
using MIVAREX.Utility;

namespace BrisaRa
{
    public class LevelEditorGlobalGameStateClient : GlobalGameStateClient
    {
        protected override void SetNetworkedObjectPrefabs(MIVAREXNetObjectManager netObjectManager, List<GameObject> networkedPrefabs)
        {
            // RemoveAll edits the caller's list in place and returns how many entries it dropped;
            // the assert reports any dropped entries.
            int numNull = networkedPrefabs.RemoveAll(go => go == null);
            GDbg.assert(numNull == 0, "One or more networkedObjectPrefabs were null!", this);

            netObjectManager.SetNetworkedObjectPrefabs(networkedPrefabs);
        }

        protected override void GameStateMachineSetStartingState(GameStateMachine gameStateMachine, ClientGameStateData clientGameStateData)
        {
            GameStateMachine.IGameState state;

            // With no saved environment, environment selection comes first whatever the process; a
            // server process goes to the main menu; otherwise the level editor opens.
            if (!ServerSettings.HasSavedEnvironment())
            {
                state = new StateDebugEnvSelection(gameStateMachine, clientGameStateData);
            }
            else if (IsInServerProcess)
            {
                state = new StateMainMenu(gameStateMachine, clientGameStateData, true);
            }
            else
            {
                state = new StateLevelEditor(gameStateMachine, clientGameStateData, null);
                LevelEditorClientGameStateView view = GameStateView as LevelEditorClientGameStateView;
                GDbg.assert(view != null, "GameStateView is not a LevelEditorClientGameStateView", this);
                // Without this flag the view would not advance simulation time or report the game
                // as playing.
                view.InLevelEditor = true;
            }

            gameStateMachine.ReplaceCurrentState(state);
        }

        protected override void GameStateMachineUpdate(GameStateMachine gameStateMachine)
        {
            // A null state machine skips the update.
            gameStateMachine?.Update(Time.deltaTime);
        }

        protected override void GameStateMachineFixedUpdate(GameStateMachine gameStateMachine)
        {
            gameStateMachine?.FixedUpdate(Time.fixedDeltaTime);
        }
    }
}
