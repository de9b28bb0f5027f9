/*
 * Carry function variant that keeps the chosen object as a direct reference rather than a net ID.
 * It uses its own inactive and carry states and reuses the tussled state. After init it takes the
 * base carry function's ID, so lookups by that ID find it. Its object search skips the player,
 * ragdoll and team checks of the base version.
 */
using Cinemachine;
using UnityEngine;
using FG.Common.Character.MotorSystem;
using FG.Common.Character;

namespace FG.Common.Character
{
	public sealed class TutorialMotorFunctionCarry : MotorFunctionCarry
	{
        private CarryObject _carryObject;

        public TutorialMotorFunctionCarry()
		{
			_originalStates = new MotorFunctionState[]
			{
                new TutorialMotorFunctionCarryStateInactive(),
                new TutorialMotorFunctionCarryStateCarry(),
				new MotorFunctionCarryStateTussled(),
			};
		}
		
		protected override void OnPostInit()
		{
			base.OnPostInit();

			// Use the base carry function's id so this function stands in for it
			ID = MotorFunction.GetID<MotorFunctionCarry>();
		}

		/// <summary>
		/// Ignores the target and returns whatever CheckForObjectToCarry last cached, which may be
		/// null.
		/// </summary>
		public override CarryObject FindObjectForCarryTarget(CarryTarget carryTarget)
		{
			return _carryObject;
		}

		public override bool CheckForObjectToCarry(TriggerTracker triggerTracker)
		{
			foreach (var collider in triggerTracker.Colliders)
			{
				if (collider == null)
				{
					continue;
				}

				Transform colliderParent = collider.transform.parent;
				if (colliderParent != null)
				{
					CarryObject carryObject = colliderParent.GetComponent<CarryObject>();
					if (carryObject && !carryObject.IsBeingCarried && !carryObject.IsImmune)
					{
                        if (CheckNoObstaclesInBetween(carryObject.CachedTransform))
                        {
                            _carryObject = carryObject;
                            return true;
                        }
					}
				}
			}

			// Clearing the cached object makes IsValidTarget reject after a failed search.
			_carryObject = null;

			carryTarget.Clear();
			return false;
		}
	}
}
