using MIVAREX.Utility;
using System;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace FG.Common
{
    public abstract class COMMON_Waveform : SeededRandomisable
    {
        protected const float _twoPi = Mathf.PI * 2f;
        protected float _offset;

        [HideInInspector]
        [SerializeField]
        private float _wavelength = 1f;

        [SerializeField]
        protected Vector3 _oscillationDirection;

        [HideInInspector]
        [SerializeField]
        private WaveformType _waveformType;
        [SerializeField, HideInInspector]
        private IEvaluable _waveform;
        [SerializeField, HideInInspector]
        private AnimationCurve _curve;
        [SerializeField, HideInInspector]
        private MinMaxFloat _amplitude;
        [SerializeField, HideInInspector]
        private MinMaxFloat _frequency;
        [SerializeField, HideInInspector]
        private Phase _phaseType;
        [SerializeField, HideInInspector]
        private Vector3 _phaseAxis;

        private float _phase;

        protected virtual void Awake()
        {
            // Disable Update() method until initialised
            enabled = false;

            _oscillationDirection = _oscillationDirection.normalized;
        }

        protected virtual void Update()
        {
            var t = _frequency.Value * GameState.SimulationTime + _phase;
            _offset = _waveform.Evaluate(t) * _amplitude.Value;
        }

        private void InitWaveform()
        {
            switch (_waveformType)
            {
                case WaveformType.Sinusoidal:
                    _waveform = new SinusoidalWave();
                    break;
                case WaveformType.Triangle:
                    _waveform = new TriangleWave();
                    break;
                case WaveformType.Custom:
                    _waveform = new CustomWave(_curve);
                    break;
                default:
                    break;
            }
        }

        private void InitMinMaxValue(ref MinMaxFloat minMax, FGRandom rand)
        {
            if (!minMax.Randomise)
                // Values have been serialised at edit-time
                return;

            var diff = minMax.Max - minMax.Min;
            minMax.Value = diff * rand.value + minMax.Min;
        }

        private void InitPhase(FGRandom rand)
        {
            switch (_phaseType)
            {
                case Phase.Positional:
                    _phase = Vector3.Dot(transform.position, _phaseAxis) / _wavelength;
                    break;
                case Phase.Random:
                    _phase = rand.value;
                    break;
                case Phase.None:
                    _phase = 0;
                    break;
            }
        }

        /// <summary>
        /// Our Inheritor Staff have tasks for our Randomisation Staff!
        /// </summary>
        public override string HandleRandomisation(FGRandom rand)
        {
            InitWaveform();
            InitMinMaxValue(ref _amplitude, rand);
            InitMinMaxValue(ref _frequency, rand);
            InitPhase(rand);

            // Initialisations done, our staff can get back to work now in the Update() method!
            enabled = true;

            return $"Bubble [{name}] has amplitude {string.Format("{0}", _amplitude)}, frequency {string.Format("{0}", _frequency)} and phase {_phase}.";
        }

        public interface IEvaluable
        {
            /// <param name="t">Basically, frequency * time (for a waveform period)</param>
            float Evaluate(float t);
        }

        public class SinusoidalWave : IEvaluable
        {
            public float Evaluate(float t)
            {
                return Mathf.Sin(t * _twoPi);
            }
        }

        public class TriangleWave : IEvaluable
        {
            public float Evaluate(float t)
            {
                return Mathf.Asin(Mathf.Sin(t * _twoPi));
            }
        }

        public class CustomWave : IEvaluable
        {
            private AnimationCurve _curve;
            private float _timespan;

            public CustomWave(AnimationCurve curve)
            {
                _curve = curve;
                _timespan = _curve.keys[_curve.length - 1].time;
            }

            public float Evaluate(float t)
            {
                return _curve.Evaluate(t.LeastPositiveResidueMod(_timespan));
            }
        }

        [Serializable]
        public struct MinMaxFloat
        {
            public float Min;
            public float Max;
            public float Value;
            public bool Randomise;

#if UNITY_EDITOR
            [CustomPropertyDrawer(typeof(MinMaxFloat))]
            public class FaceDataDrawer : PropertyDrawer
            {
                public override void OnGUI(Rect position, SerializedProperty prop, GUIContent label)
                {
                    EditorGUI.BeginProperty(position, label, prop);

                    // Draw label
                    position = EditorGUI.PrefixLabel(position, GUIUtility.GetControlID(FocusType.Passive), label);

                    // Do not indent children (i.e draw all 3 properties with no indentation)
                    var oldIndent = EditorGUI.indentLevel;
                    EditorGUI.indentLevel = 0;

                    // Calculate rects
                    var minRect = new Rect(position.x, position.y, 30, position.height);
                    var maxRect = new Rect(position.x + 35, position.y, 30, position.height);
                    var valRect = new Rect(position.x + 70, position.y, 50, position.height);
                    var randRect = new Rect(position.x + 125, position.y, 50, position.height);

                    var minMax = new MinMaxFloat
                    {
                        Min = prop.FindPropertyRelative(nameof(MinMaxFloat.Min)).floatValue,
                        Max = prop.FindPropertyRelative(nameof(MinMaxFloat.Max)).floatValue,
                        Value = prop.FindPropertyRelative(nameof(MinMaxFloat.Value)).floatValue,
                        Randomise = prop.FindPropertyRelative(nameof(MinMaxFloat.Randomise)).boolValue,
                    };

                    EditorGUI.LabelField(minRect, "Min");
                    var minVal = EditorGUI.FloatField(minRect, minMax.Min);
                    EditorGUI.LabelField(maxRect, "Max");
                    var maxVal = EditorGUI.FloatField(maxRect, minMax.Max);
                    EditorGUI.LabelField(valRect, "Value");
                    var value = EditorGUI.FloatField(valRect, minMax.Value);
                    EditorGUI.LabelField(randRect, "Randomise");
                    var randomise = EditorGUI.Toggle(randRect, minMax.Randomise);

                    // Set indent back to what it was
                    EditorGUI.indentLevel = oldIndent;

                    minMax.Min = minVal;
                    minMax.Max = maxVal;
                    minMax.Value = value;
                    minMax.Randomise = randomise;

                    prop.FindPropertyRelative(nameof(MinMaxFloat.Min)).floatValue = minMax.Min;
                    prop.FindPropertyRelative(nameof(MinMaxFloat.Max)).floatValue = minMax.Max;
                    prop.FindPropertyRelative(nameof(MinMaxFloat.Value)).floatValue = minMax.Value;
                    prop.FindPropertyRelative(nameof(MinMaxFloat.Randomise)).boolValue = minMax.Randomise;

                    EditorGUI.EndProperty();
                }
            }
#endif
        }

        public enum Phase
        {
            None,
            Random,
            Positional
        }

        public enum WaveformType
        {
            Sinusoidal,
            Triangle,
            Custom
        }
    }
}
