/*
 * Relays the bull AI's charge and bumper events from the server to every peer as remote method
 * calls. On game clients it turns those calls into the public delegates that visuals subscribe to.
 * BullCharging tracks the charge cycle, so brake and cancel are raised only mid-charge and a
 * repeated charge start is not raised twice. Start waits for the countdown and then, on the
 * server, sends the initial chase speed as a SetNormal call.
 */
using System;
using FG.Common.Network;

namespace Levels
{
	public class COMMON_BullRMIController : RMIBehaviour
	{
		public Action<float> OnBuildUpCharge = null;
		public Action<float> OnEndCharge = null;
		public Action OnCancelCharge = null;
		public Action OnBraking = null;
		public Action OnPlayerCollision = null;

		//--------------------
		// Logic vars

		public bool BullCharging { get; private set; } = false;

		//-------------------------------------
		// Network method indexes

		private int _setCancelMethodIndex;
		private int _setPlayerCollisionMethodIndex;
		private int _setNormalMethodIndex;
		private int _setBrakingMethodIndex;
		private int _setChargingMethodIndex;

		//-------------------------------------
		// Inspector
		
		[UnityEngine.SerializeField]
		private BullAI _bullAI;

		[UnityEngine.SerializeField]
		private COMMON_BullBumper _bumper;

		//-----------------------------------

		private System.Collections.IEnumerator Start()
		{
			// Without this call, listeners receive no max speed until the first charge ends.
			yield return Rennelor.Tools.Utils.CoroutineUtils.WaitUntil(() => GameState.IsGameCountingDown);
			if(GameState.IsGameServer)
				InvokeMethodEverywhere(_setNormalMethodIndex, _bullAI.stateMachine.chaseState.SpeedOverride);
		}

		protected override void RegisterRemoteMethods()
		{
			// Each returned index is kept in a field, because InvokeMethodEverywhere identifies
			// the remote method by it.
			_setCancelMethodIndex = RegisterRemoteMethod(nameof(SetCancelCharge),
				typeof(Action));
			
			_setPlayerCollisionMethodIndex = RegisterRemoteMethod(nameof(SetPlayerCollision),
				typeof(Action));

			_setNormalMethodIndex = RegisterRemoteMethod(nameof(SetNormal),
				typeof(Action<float>));

			_setBrakingMethodIndex = RegisterRemoteMethod(nameof(SetBraking),
				typeof(Action));

			_setChargingMethodIndex = RegisterRemoteMethod(nameof(SetCharging),
				typeof(Action));

			// Only the server subscribes to AI and bumper events, so clients act solely on
			// received calls.
			if(GameState.IsGameServer)
			{
				//relay bumper event:
				_bumper.OnPlayerCollision += () => InvokeMethodEverywhere(_setPlayerCollisionMethodIndex);

				//relay all other events:
				_bullAI.stateMachine.chargeState.OnChargeCancel += () => InvokeMethodEverywhere(_setCancelMethodIndex);
				_bullAI.stateMachine.chargeState.OnChargeBegin += () => InvokeMethodEverywhere(_setChargingMethodIndex);
				_bullAI.stateMachine.chargeState.OnChargeBrake += () => InvokeMethodEverywhere(_setBrakingMethodIndex);
				_bullAI.stateMachine.chargeState.OnChargeEnd += () => InvokeMethodEverywhere(_setNormalMethodIndex, _bullAI.stateMachine.chaseState.SpeedOverride);
			}
		}

		public void SetCharging()
		{
			if (GameState.HasGameClient && !BullCharging)
			{
				OnBuildUpCharge?.Invoke(_bullAI.stateMachine.chargeState.ChargeForwardDelay);
			}

			// Set outside the client check, so the flag also stays consistent on the server.
			BullCharging = true;
		}

		public void SetBraking()
		{
			if (GameState.HasGameClient && BullCharging)
			{
				OnBraking?.Invoke();
			}
		}

		public void SetNormal(float maxSpeed)
		{
			if (GameState.HasGameClient)
			{
				OnEndCharge?.Invoke(maxSpeed);
			}

			BullCharging = false;
		}

		private void SetCancelCharge()
		{
			if (GameState.HasGameClient && BullCharging)
			{
				OnCancelCharge?.Invoke();
			}

			BullCharging = false;
		}

		private void SetPlayerCollision()
		{
			if (GameState.HasGameClient)
			{
				OnPlayerCollision?.Invoke();
			}
		}
	}
}
