/*
 * Turns the food lying in this unit into its processed form after a delay. ProcessFood starts one
 * coroutine at a time. That coroutine raises a protection object and waits _processingTime
 * seconds. The server then sends each held unit a process event, and finally the protection is
 * lowered and the food is thrown out.
 */
using System.Collections;
using FG.Common;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace Levels.Kitchen
{
    public class COMMON_KitchenUnit : FoodProcessorBase
    {
        [SerializeField] private GameObject _processingProtection;
        [SerializeField] private KitchenFoodSO.FoodProcessingTypes _processingType;
        [SerializeField] private float _processingTime;

        private Coroutine _foodProcessRoutine;

        protected void Start()
        {
            _processingProtection.SetActive(false);
        }

        public void ProcessFood()
        {
            // Calls made while a run is in progress are ignored, because the field is reset only
            // at the routine's end.
            if (_foodProcessRoutine != null)
                return;

            _foodProcessRoutine = StartCoroutine(ProcessFoodRoutine());
        }

        private IEnumerator ProcessFoodRoutine()
        {
            _processingProtection.SetActive(true);
            yield return CoroutineUtils.WaitForSeconds.Get(_processingTime);

            if (GameState.IsGameServer)
            {
                foreach (COMMON_FoodUnit unit in _foodToProcess)
                {
                    unit.SendProcessByEvent(_processingType);
                }
            }

            _processingProtection.SetActive(false);
            ThrowFood();
            _foodProcessRoutine = null;
        }
    }
}
