using Events;
using FG.Common;
using UnityEngine;
using Rennelor.Strings;
using MIVAREX.Utility;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

namespace BrisaRa
{
	/// <summary>
	/// Fired when a player selects an env
	/// </summary>
	public class EnvironmentSelectEvent : IEvent
	{
		public EnvironmentSelectEvent ()
		{
		}
	}

	/// <summary>
	/// DEBUG ONLY STATE
	/// Allows us to select what environment(s) we want to have available in MatchMaking
	/// </summary>
	class StateDebugEnvSelection : ClientGameState
	{
		/// <summary>
		/// Declared but never assigned in this state.
		/// </summary>
		MatchmakingEnvironment			_matchEnvironment;
		GameStateMachine 				_gameStateMachine;
		ClientGameStateData 			_clientGameStateData;
		EventSystem.Handle 				_selectedEnvHandle;
		/// <summary>
		/// Keeps its own references to the state machine and data for use in OnEnvSelected.
		/// </summary>
		public StateDebugEnvSelection (GameStateMachine gsm, ClientGameStateData gameStateData)
			: base(gsm, gameStateData)
		{
			_gameStateMachine = gsm;
			_clientGameStateData = gameStateData;
		}

		public override void Initialise()
		{
			// Make sure the message factory is initialized before we enter the main menu scene
			GameMessageFactory.Initialize(true);
			// Menu controls are activated for player index 0, because the selection scene is
			// driven by menus.
			Singleton<RewiredManager>.Instance.SetActiveMap(RewiredManager.MenuControlMap, 0, false, false);

			// Any EnvironmentSelectEvent, from whatever source, moves on to the main menu, since
			// the event carries no data.
			_selectedEnvHandle = Broadcaster.Instance.Register<EnvironmentSelectEvent>(OnEnvSelected);

			Debug.Log("[StateDebugEnvSelection] Loading scene EnvSelection");
			// Single mode unloads every open scene before the selection scene loads.
			Addressables.LoadSceneAsync("EnvSelection", LoadSceneMode.Single);
		}

		void OnEnvSelected(EnvironmentSelectEvent envSelectEvent)
		{
			var nextState = new StateMainMenu(_gameStateMachine, _clientGameStateData, true);
			_gameStateMachine.ReplaceCurrentState(nextState);
		}

		public override void OnDisconnect()
		{
		}

		public override void ProcessDebugInput()
		{			
		}

		public override void ProcessInput()
		{
		}

		public override void FixedUpdate(float fixedDeltaTime)
		{
		}

		public override void Teardown()
		{
			// Without this, a later EnvironmentSelectEvent would call back into a state that has
			// already been replaced.
			Broadcaster.Instance.Deregister(_selectedEnvHandle);
		}

		public override void Update(float deltaTime)
		{
		}
	}
}
