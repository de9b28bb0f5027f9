/*
 * Inactive state variant in which the locally controlled agent both picks and accepts the target.
 * When the carry task is requested and a grab is allowed, it searches, copies the target into the
 * task and enters the carry state if IsValidTarget passes. It skips the grab-animation gate and
 * the server-only acceptance of the base state.
 */
using Cinemachine;
using UnityEngine;

namespace FG.Common.Character
{
	public sealed class TutorialMotorFunctionCarryStateInactive : MotorFunctionCarryStateInactive
    {
		public TutorialMotorFunctionCarryStateInactive()
		{
			// Uses the base inactive state's type for its ID, as the carry state variant does.
			_cachedId = typeof(MotorFunctionCarryStateInactive).GetHashCode();
		}

		public override int UpdateState()
		{
			if (_carryTask.isRequested &&
				_grabMotorFunction.CanPerformGrabAction)
			{
				var carryFunction = GetMotorFunction<TutorialMotorFunctionCarry>();
				if (MotorAgent.IsControlledLocally)
				{
					carryFunction.CheckForObjectToCarry(carryFunction.CarryTrigger);
					carryFunction.carryTarget.CopyChangesTo(_carryTask.carryTarget);

					if (carryFunction.IsValidTarget(carryFunction.carryTarget))
					{
						return _carryActiveStateID;
					}
				}
			}

			return -1;
		}
	}
}
