/*
 * Tuning data for the Invisibeans mode: a curve mapping velocity magnitude to visibility, hider
 * visual ranges with matching grabbable values, a seeker proximity radius, and UI warning and
 * message settings.
 */
using Util;
using UnityEngine;

[CreateAssetMenu(fileName = "InvisibeansDataSO", menuName = "Scriptable Objects/Levels/Invisibeans Data")]
public class InvisibeansScriptableObject : ScriptableObject
{
    public AnimationCurve VelocityMagnitudeVisibilityCurve;

    [Header("Visuals")]
    public FloatRange HiderRimPowerRange = new FloatRange(3.0f, 2.6f); //X - hiders min, Y - hiders max
    /// <summary>
    /// In the defaults each grabbable value equals the Y end of the matching hider range, e.g. rim
    /// power 2.6, scale 1.2, frequency 0.2, transparency 0.8 and lerp weight 0.7.
    /// </summary>
    public float GrabbableRimPower = 2.6f;

    public FloatRange HiderScaleRange = new FloatRange(1.09f, 1.2f);
    public float GrabbableScale = 1.2f;

    public FloatRange HiderFrequencyRange = new FloatRange(0.05f, 0.2f);
    public float GrabbableFrequency = 0.2f;

    public FloatRange HiderTransparencyRange = new FloatRange(0.06f, 0.8f);
    public float GrabbableTransparency = 0.8f;

    public FloatRange HiderLerpWeightRange = new FloatRange(0.4f, 0.7f);
    public float GrabbableLerpWeight = 0.7f;
    public Color HiderRimColor = new Color(1f, 1f, 1f);

    public float SeekerProximityRadius = 15f;

    [Header("UI")]
    [Space]
    public float WarnSeekerOfHiderScoreTriggerMultiplier = 0.5f; //X reached, it will warn the Seeker by displaying a message
    public float WarnHiderOfSeekerScoreTriggerMultiplier = 0.5f; //X reached, it will warn the Hiders by displaying a message

    /// <summary>
    /// Each duration sets how long its matching message stays on screen.
    /// </summary>
    public float SeekerCaughtHiderMessageDuration = 3f;
    public float HiderCaughtMessageDuration = 3f;
    public float HiderCarryingMessageDuration = 4.5f;
    public float HidersLosingMessageDuration = 4.5f;
    public float SeekersLosingMessageDuration = 4.5f;
    public float HiderScoredMessageDuration = 4.5f;
    public float JailbreakMessageDuration = 3.0f;
}
