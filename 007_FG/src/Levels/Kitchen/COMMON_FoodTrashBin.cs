using FG.Common;
using UnityEngine;

namespace Levels.Kitchen
{
    /// <summary>
    /// This destroys any food unit that enters its trigger.
    /// </summary>
    [RequireComponent(typeof(ServerOnlyComponent))]
    public class COMMON_FoodTrashBin : FGBehaviour
    {
        #region PUBLIC_METHODS
        #endregion

        #region UNITY_CALLBACKS
        private void OnTriggerEnter(Collider other)
        {
            // Only colliders registered as a food unit's main collider count; other colliders
            // entering are ignored.
            if (COMMON_FoodUnit.IsValid(other, out COMMON_FoodUnit food))
            {
                food.RequestDestroy();
            }
        }
        #endregion
    }
}
