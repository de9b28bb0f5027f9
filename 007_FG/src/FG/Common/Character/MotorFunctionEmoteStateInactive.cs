/*
 * Waits in the inactive emote state and moves to the emote state when the emote task is requested.
 * After a request, it keeps returning the emote state for 0.5 seconds of simulation time, writing
 * the cached slot back into the task. Updates only run while the emote state's resources are
 * available.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
	public sealed class MotorFunctionEmoteStateInactive : MotorFunctionState
	{
		private static readonly int emoteStateID = MotorFunctionState.GetID<MotorFunctionEmoteStateEmote>();
		const float _emoteRequestLookback = 0.5f;

		private MotorTaskEmote _emoteTask;
		private float _timestampOfLastRequest = -2f;
		private int _cachedEmoteVariation = -1;
		
		protected override void Init()
		{
			base.Init();
			
			_emoteTask = GetTask<MotorTaskEmote>();
		}
		
		public override void Begin(int prevState)
		{
			base.Begin(prevState);
			OnlyUpdateIfResourcesAvailableFor(emoteStateID);
		}

		public override int UpdateState()
		{
			if (_emoteTask.isRequested)
			{
				_timestampOfLastRequest = MotorAgent.GameState.SimulationTime;
				_cachedEmoteVariation = _emoteTask.emoteVariation;
				return emoteStateID;
			}
			else if (_timestampOfLastRequest > MotorAgent.GameState.SimulationTime - _emoteRequestLookback) //I have to look back because the game is HARD (╯°□°）╯︵ ┻━┻
			{
				_emoteTask.emoteVariation = _cachedEmoteVariation;
				return emoteStateID;
			}

			return base.UpdateState();
		}

		public override void End(int nextState)
		{
			// Resetting to 0 means the lookback can only match again while simulation time is
			// below 0.5 or after a new request.
			_timestampOfLastRequest = 0f;
		}
	}
}
