/*
 * Turns a player entering one input tile's trigger into a board input, dropping entries within the
 * board's cooldown of this tile's last accepted press.
 */
using FG.Common;
using UnityEngine;

namespace Levels.PixelPerfect
{
    public class PixelPerfectInputTileTrigger : COMMON_TriggerVolume
    {
        [SerializeField] private BinaryPixel _tile;
        [SerializeField] private PixelPerfectBoard _board;

        private float _nextInputAllowedTime = 0f;

        protected override void OnEnterSensor(SensorData sensorData)
        {
            // Real time is used, so a press at 5.00 s with a 0.1 s cooldown blocks this tile until
            // 5.10 s.
            if (Time.realtimeSinceStartup < _nextInputAllowedTime) return;

            _nextInputAllowedTime = Time.realtimeSinceStartup + _board.InputCooldown;
            _board.ReceiveInput(_tile.Index, sensorData.netObject);
        }
    }
}
