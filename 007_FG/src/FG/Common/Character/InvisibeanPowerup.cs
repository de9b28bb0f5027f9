/*
 * Defines a powerup asset whose use turns on the character's invisibeans visuals component and
 * initialises it with this asset's shared data, its noise texture and the character's
 * close-character trigger. Ending the powerup turns the same component off again. IsEnabled,
 * IsValid and CanUse all return true and auto-cancel returns false, so these hooks never hold a
 * use back.
 */
using System;
using System.Collections.Generic;
using Levels.Invisibeans;
using UnityEngine;

namespace FG.Common.Character
{
    [Serializable]
    [CreateAssetMenu(fileName = "POW_InvisibeanPowerup", menuName = "Scriptable Objects/Powerups/InvisibeanPowerup")]
    public class InvisibeanPowerup : PowerupSO
    {
        /// <summary>
        /// Filled from the first InvisibeansScriptableObject instance when left unset, as the
        /// attribute asks; it is passed unchanged into InitPowerup on each use.
        /// </summary>
        [DefaultToFirstInstance(typeof(InvisibeansScriptableObject))]
        public InvisibeansScriptableObject _invisibeansData;
        public Texture2D _noiseTexture;

        public override bool Use(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance)
        {
            // A fresh empty list is handed to InitPowerup on each use, so the visuals controller
            // starts with no characters in it.
            List<FallGuysCharacterController> fallGuysCharacterControllers = new List<FallGuysCharacterController>();
            InvisibeansCharacterVisualsController characterVfxController = fgcc.gameObject.GetComponent<InvisibeansCharacterVisualsController>();
            // Enabled before InitPowerup so the component is active when it is initialised; End
            // reverses only this flag.
            characterVfxController.enabled = true;
            characterVfxController.InitPowerup(false, fallGuysCharacterControllers, _invisibeansData, _noiseTexture, fgcc._closeCharacterTrigger);

            return true;
        }

        public override bool IsEnabled()
        {
            return true;
        }

        public override bool IsValid(FallGuysCharacterController fgcc)
        {
            return true;
        }

        public override bool CanUse(FallGuysCharacterController fgcc, float simulationTime)
        {
            return true;
        }

        public override void OnCancel(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance)
        {
        }

        public override void End(FallGuysCharacterController fgcc, float simulationTime, PowerupInstance powerupInstance)
        {
            InvisibeansCharacterVisualsController characterVfxController = fgcc.gameObject.GetComponent<InvisibeansCharacterVisualsController>();
            characterVfxController.enabled = false;
        }

        public override bool ShouldAutoCancelPowerupUse(FallGuysCharacterController fgcc, float simulationTime)
        {
            return false;
        }
    }

}
