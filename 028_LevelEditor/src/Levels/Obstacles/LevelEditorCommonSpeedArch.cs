/*
 * Connects a level-editor object to the COMMON_SpeedArch on the same GameObject. It refreshes the
 * arch's cached network identifier whenever a UGCLevelLoadSuccessEvent or
 * LevelEditorEnteredExploreModeEvent is broadcast. It also routes power parameters to the arch's
 * speed or duration multiplier overrides.
 */
using Events;
using FG.Common;
using FG.Common.Fraggle;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Obstacles
{
    [RequireComponent(typeof(COMMON_SpeedArch))]
    public class LevelEditorCommonSpeedArch : LevelEditorActiveObjectBase, IParameterPowerResponder
    {
        [SerializeField]
        private COMMON_SpeedArch _speedArch;
        
        protected override void Awake()
        {
            base.Awake();

            // Registering in Awake and deregistering in OnDestroy keep the broadcaster from
            // calling handlers on a destroyed component.
            Broadcaster.Instance.Register<UGCLevelLoadSuccessEvent>(OnLevelLoadSuccessEvent);
            Broadcaster.Instance.Register<LevelEditorEnteredExploreModeEvent>(OnLevelEditorEnteredExploreModeEvent);
        }

        protected override void OnDestroy()
        {
            // Handlers are removed before base.OnDestroy runs, so no event reaches this object
            // during teardown.
            Broadcaster.Instance.Deregister<UGCLevelLoadSuccessEvent>(OnLevelLoadSuccessEvent);
            Broadcaster.Instance.Deregister<LevelEditorEnteredExploreModeEvent>(OnLevelEditorEnteredExploreModeEvent);
            base.OnDestroy();
        }

        private void OnLevelEditorEnteredExploreModeEvent(LevelEditorEnteredExploreModeEvent obj)
        {
            _speedArch.CacheNetIdentifier();
        }

        private void OnLevelLoadSuccessEvent(UGCLevelLoadSuccessEvent obj)
        {
            _speedArch.CacheNetIdentifier();
        }

        /// <summary>
        /// powerIndex is not read. Any variable other than Speed or Duration logs an error and
        /// leaves the arch unchanged.
        /// </summary>
        public void SetPower(float power, ParameterVariable variable, int powerIndex)
        {
            switch (variable)
            {
                case ParameterVariable.Speed:
                    _speedArch.SetMoveSpeedMultiplierOverride(power);
                    break;
                case ParameterVariable.Duration:
                    _speedArch.SetDurationMultiplierOverride(power);
                    break;
                default:
                    GDbg.DebugLogError($"Not handled power parameter type: {variable}", this);
                    break;
            }
        }
    }
}
