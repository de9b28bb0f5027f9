/*
 * Produces two multipliers that move linearly from a start value to an end value as the round
 * progresses: one refreshed each rendered frame and one each physics step. Progress is either the
 * game's round proportion or simulation time over a set duration, clamped to 0..1. Each multiplier
 * uses the average of the previous and current progress, so it matches the middle of the interval
 * just elapsed. The four settings can be replaced at runtime and sent over the network in a fixed
 * order.
 */
using FG.Common;
using UnityEngine;
using UnityEngine.Networking;

namespace Levels.Obstacles
{
    public class COMMON_RoundProgressValueScaler : FGBehaviour
    {
        [SerializeField] private float _roundStartScaler = 1;
        [SerializeField] private float _roundEndScaler = 1;
        [SerializeField] private bool _useScaleDuration;
        [SerializeField] private float _scaleDuration;
        
        private float _updateScalar;
        private float _fixedUpdateScalar;
        
        /// <summary>
        /// Separate previous-progress trackers keep the Update and FixedUpdate averages from
        /// mixing; both start at 0, so the first average is half the current progress.
        /// </summary>
        private float _previousProportionElapsed = 0;
        private float _previousDiscreteProportionElapsed = 0;

        public float UpdateScalar 
        {
            get => _updateScalar;
        }
        
        public float FixedUpdateScalar 
        {
            get => _fixedUpdateScalar;
        }

        private void Update()
        {
            UpdateUpdateScalar();
        }

        private void FixedUpdate()
        {
            UpdateFixedUpdateScalar();
        }

        private void UpdateUpdateScalar()
        {
            if (_useScaleDuration)
            {
                // With start 1, end 3, previous 0.4 and current 0.6, the average is 0.5 and the
                // scalar is 2.
                float scaleProportionElapsed = Mathf.Clamp(GameState.SimulationTime / _scaleDuration, 0,1);
                float averageProportionElapsed = (_previousProportionElapsed + scaleProportionElapsed) / 2;
                _updateScalar = _roundStartScaler + averageProportionElapsed * (_roundEndScaler - _roundStartScaler);
                _previousProportionElapsed = scaleProportionElapsed;
            }
            else
            {
                float currentProportionElapsed = GameState.RoundProportionElapsed;
                float averageProportionElapsed = (_previousProportionElapsed + currentProportionElapsed) / 2;
                _updateScalar = _roundStartScaler + averageProportionElapsed * (_roundEndScaler - _roundStartScaler);
                _previousProportionElapsed = currentProportionElapsed;
            }
        }
        
        private void UpdateFixedUpdateScalar()
        {
            if (_useScaleDuration)
            {
                // Uses the fixed-step clock and pairs it with the progress stored by the last
                // FixedUpdate, not the last Update.
                float scaleProportionElapsed = Mathf.Clamp(GameState.SimulationFixedTime / _scaleDuration, 0,1);
                float averageProportionElapsed = (_previousDiscreteProportionElapsed + scaleProportionElapsed) / 2;
                _fixedUpdateScalar = _roundStartScaler + averageProportionElapsed * (_roundEndScaler - _roundStartScaler);
                _previousDiscreteProportionElapsed = scaleProportionElapsed;
            }
            else
            {
                float currentProportionElapsed = GameState.DiscreteRoundProportionElapsed;
                float averageProportionElapsed = (_previousDiscreteProportionElapsed + currentProportionElapsed) / 2;
                _fixedUpdateScalar = _roundStartScaler + averageProportionElapsed * (_roundEndScaler - _roundStartScaler);
                _previousDiscreteProportionElapsed = currentProportionElapsed;
            }
        }

        public void OverrideValues(float startScaler, float endScaler, AnimationCurve curve, bool useScaleDuration, float scaleDuration)
        {
            _roundStartScaler = startScaler;
            _roundEndScaler = endScaler;
            _useScaleDuration = useScaleDuration;
            _scaleDuration = scaleDuration;
        }

        /// <summary>
        /// Field order here must match NetDeserialise exactly, since the reader takes values back
        /// in the order they were written.
        /// </summary>
        public void NetSerialise(NetworkWriter writer) {
            writer.Write(_roundStartScaler);
            writer.Write(_roundEndScaler);
            writer.Write(_useScaleDuration);
            writer.Write(_scaleDuration);
        }

        public void NetDeserialise(NetworkReader reader) {
            _roundStartScaler = reader.ReadSingle();
            _roundEndScaler = reader.ReadSingle();
            _useScaleDuration = reader.ReadBoolean();
            _scaleDuration = reader.ReadSingle();
        }
    }
}
