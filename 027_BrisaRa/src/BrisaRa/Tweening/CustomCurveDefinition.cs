/*
 * Asset holding an array of custom curves that a tween layer picks by index when its
 * UseCustomCurve flag is set.
 */
using UnityEngine;

namespace BrisaRa.Tweening
{
    [CreateAssetMenu(fileName = "New_CustomCurveDefinition", menuName = "UI Tween/New Custom Curve Definition", order = 99)]
    public class CustomCurveDefinition : ScriptableObject
    {
        public CustomCurve[] customCurves;
    }
}
