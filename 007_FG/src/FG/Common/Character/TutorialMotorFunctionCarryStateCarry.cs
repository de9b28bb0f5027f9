/*
 * Carry state variant that adds to carried time on every update, leaves when the carry task is
 * released, and moves to the tussled state when flagged on any agent, not only the server. It
 * broadcasts for locally controlled agents. Distance is never recorded here, so each report
 * carries the 0 set in Begin.
 */
using UnityEngine;

namespace FG.Common.Character
{
	public class TutorialMotorFunctionCarryStateCarry : MotorFunctionCarryStateCarry
	{
		public TutorialMotorFunctionCarryStateCarry()
		{
			// Takes its ID from the base carry state's type, so it answers to the same ID.
			_cachedId = typeof(MotorFunctionCarryStateCarry).GetHashCode();
		}

		public override int UpdateState()
		{
			_carryingTime += Time.deltaTime;
			if (!_carryTask.isRequested)
			{
				return InactiveStateID();
			}

			TutorialMotorFunctionCarry carryFunction = GetMotorFunction<TutorialMotorFunctionCarry>();
			if (carryFunction.Tussled)
			{
				return tussledCarryStateId;
			}

			if (MotorAgent.IsControlledLocally &&
				_carryingTime >= _carryingTimeNotificationThreshold)
			{
				Events.Broadcaster.Instance.Broadcast(LocalPlayerCarriedEventHandler.Init(_carryingTime, _carryType, _carryDistance));
				_carryingTime = 0f;
				_carryDistance = 0f;
			}
			return -1;
		}
	}
}
