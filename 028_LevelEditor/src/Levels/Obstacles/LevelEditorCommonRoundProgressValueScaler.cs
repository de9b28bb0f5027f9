/*
 * Produces two multipliers that move linearly from _roundStartScaler to _roundEndScaler as the
 * round progresses. UpdateScalar is refreshed in Update and FixedUpdateScalar in FixedUpdate.
 * Progress comes either from elapsed simulation time divided by _scaleDuration and clamped to 0–1,
 * or from the round proportion GameState reports. The four settings can be replaced by
 * OverrideValues and are written to and read from the network in a fixed order.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace Levels.Obstacles
{
    public class LevelEditorCommonRoundProgressValueScaler : FGBehaviour
    {
        [SerializeField]
        private float _roundStartScaler = 1;
        [SerializeField]
        private float _roundEndScaler = 1;

        [SerializeField] private bool _useScaleDuration;
        [SerializeField] private float _scaleDuration;

        /// <summary>
        /// Both values default to 0 until the first Update or FixedUpdate runs, so readers before
        /// then get 0 rather than the start scaler.
        /// </summary>
        private float _updateScalar;
        private float _fixedUpdateScalar;

        private float _previousProportionElapsed = 0;
        private float _previousDiscreteProportionElapsed = 0;
        
        public float UpdateScalar => _updateScalar;
        public float FixedUpdateScalar => _fixedUpdateScalar;
        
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
                // Example: with _scaleDuration 60 and SimulationTime 30, progress is 0.5. Past 60
                // seconds it stays at 1, so the scaler holds at the end value.
                float proportionElapsed = Mathf.Clamp(GameState.SimulationTime / _scaleDuration, 0, 1);

                // The scaler uses the midpoint of the previous and current progress. Example:
                // previous 0.4, current 0.6, start 1 and end 3 give an average of 0.5 and a result
                // of 1 + 0.5 × 2 = 2.
                float avgProportion = (_previousProportionElapsed + proportionElapsed) / 2;
                _updateScalar = _roundStartScaler + avgProportion * (_roundEndScaler - _roundStartScaler);

                _previousProportionElapsed = proportionElapsed;
            }
            else
            {
                // Without a duration, progress comes straight from GameState's round proportion,
                // so the end value is reached when the round ends.
                float proportionElapsed = GameState.RoundProportionElapsed;

                float avgProportion = (_previousProportionElapsed + proportionElapsed) / 2;
                _updateScalar = _roundStartScaler + avgProportion * (_roundEndScaler - _roundStartScaler);

                _previousProportionElapsed = proportionElapsed;
            }
        }
        
        private void UpdateFixedUpdateScalar()
        {
            if (_useScaleDuration)
            {
                float proportionElapsed = Mathf.Clamp(GameState.SimulationFixedTime / _scaleDuration, 0, 1);

                float avgProportion = (_previousProportionElapsed + proportionElapsed) / 2f;
                _fixedUpdateScalar = _roundStartScaler + avgProportion * (_roundEndScaler - _roundStartScaler);

                _previousProportionElapsed = proportionElapsed;
            }
            else
            {
                // The fixed-step path reads the discrete round proportion rather than
                // RoundProportionElapsed.
                float proportionElapsed = GameState.DiscreteRoundProportionElapsed;

                float avgProportion = (_previousProportionElapsed + proportionElapsed) / 2f;
                _fixedUpdateScalar = _roundStartScaler + avgProportion * (_roundEndScaler - _roundStartScaler);

                _previousProportionElapsed = proportionElapsed;
            }
        }

        /// <summary>
        /// New values take effect from the next Update or FixedUpdate. The already computed scalars
        /// are not recalculated here.
        /// </summary>
        public void OverrideValues(float startScaler, float endScaler, AnimationCurve curve, bool useScaleDuration, float scaleDuration)
        {
            _roundStartScaler = startScaler;
            _roundEndScaler = endScaler;
            _useScaleDuration = useScaleDuration;
            _scaleDuration = scaleDuration;
        }

        /// <summary>
        /// The write order (float, float, bool, float) must match the read order in NetDeserialise
        /// exactly, or the values are misread.
        /// </summary>
        public void NetSerialise(NetworkWriter writer)
        {
            writer.Write(_roundStartScaler);
            writer.Write(_roundEndScaler);
            writer.Write(_useScaleDuration);
            writer.Write(_scaleDuration);
        }

        public void NetDeserialise(NetworkReader reader)
        {
            _roundStartScaler = reader.ReadSingle();
            _roundEndScaler = reader.ReadSingle();
            _useScaleDuration = reader.ReadBoolean();
            _scaleDuration = reader.ReadSingle();
        }
    }
}
