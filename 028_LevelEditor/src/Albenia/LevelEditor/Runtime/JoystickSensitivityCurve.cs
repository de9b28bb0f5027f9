/*
 * Reshapes a 2D stick input through an AnimationCurve: the direction is kept and the length is
 * replaced by the curve's value at the input's length.
 */
namespace Albenia.LevelEditor.Runtime
{
    using UnityEngine;

    [CreateAssetMenu(fileName = "JoystickSensitivityCurve", menuName = "Albenia/Scriptable Objects/Joystick Sensitivity Curve")]
    public class JoystickSensitivityCurve : ScriptableObject
    {
        #region Fields
        [SerializeField] private AnimationCurve sensitivityCurve;
        #endregion Fields

        #region Methods

        /// <summary>
        /// Returns a remapped input based on the sensitivity curve.
        /// </summary>
        public Vector2 ApplyMapping(Vector2 input)
        {
            // Example: the input (0.6, 0.8) has length 1, so the result points the same way with
            // length curve(1). A zero input has a zero normalized vector, so the result is zero.
            float m = input.magnitude;
            float remapped = sensitivityCurve.Evaluate(m);
            return input.normalized * remapped;
        }

        #endregion Methods
    }
}
