/*
 * Holds tuning for a ball's floor indicator projector: optional scale and width, each with an
 * on/off flag, a curve and min/max bounds, plus a color curve.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BallFloorIndicatorProjectorDataSO", menuName = "Scriptable Objects/Levels/Ball Floor Indicator Projector Data")]
public class BallFloorIndicatorProjectorDataSO : ScriptableObject
{
    [Header("Scale")]
    public bool UseScale;
    public AnimationCurve ScaleCurve;
    public float MinScale;
    public float MaxScale;

    [Header("Width")]
    public bool UseWidth;
    public AnimationCurve WidthCurve;
    public float MinWidth;
    public float MaxWidth;

    [Header("Color")]
    public AnimationCurve ColorCurve;
}
