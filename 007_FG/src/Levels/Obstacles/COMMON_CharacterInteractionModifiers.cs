/*
 * Exposes a brace-force multiplier for an object with a Rigidbody, optionally divided by the
 * absolute local scale on one chosen axis.
 */
using System;
using RootMotion;
using UnityEngine;

namespace Levels.Obstacles
{
    [Serializable]
    [RequireComponent(typeof(Rigidbody))]
    public sealed class COMMON_CharacterInteractionModifiers : MonoBehaviour
    {
        [Header("Brace State Modifiers")]
        [SerializeField] [Tooltip("Static multiplier for Brace Force. Default is 1")] private float _braceGeneralForceMultiplier = 1f;
        [SerializeField] [Tooltip("Should the local scale affect brace force multiplier? Yes/No")] private bool _braceLocalScaleAsForceDivider = false;
        [SerializeField] [Tooltip("Which axis of local scale should affect brace force multiplier? X/Y/Z")] private Axis _braceForceUseLocalScaleAxisAsDivider = Axis.X;

        /// <summary>
        /// Example: a multiplier of 2 with the divider enabled and a local X scale of -4 gives 2 /
        /// 4 = 0.5.
        /// </summary>
        public float BraceForceMultiplier => _braceGeneralForceMultiplier / CalculateLocalScaleDivider();
        
        private float CalculateLocalScaleDivider()
        {
            if (!_braceLocalScaleAsForceDivider)
                return 1f;

            float fromAxis = 0f;
            
            switch (_braceForceUseLocalScaleAxisAsDivider)
            {
                case Axis.X:
                    fromAxis = Mathf.Abs(transform.localScale.x);
                    break;
                case Axis.Y:
                    fromAxis = Mathf.Abs(transform.localScale.y);
                    break;
                case Axis.Z:
                    fromAxis = Mathf.Abs(transform.localScale.z);
                    break;
            }

            // The floor prevents division by zero; a zero scale, or an axis value not handled
            // above, gives a divider of 0.00001, which multiplies the result by 100000.
            return Mathf.Max(0.00001f, fromAxis);
        }
    }
}
