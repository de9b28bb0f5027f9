/*
 * Holds button cable effect settings: off and on cable colors, a pulse travel time, and particle
 * pools for the cable and the receiver splash.
 */
using FG.Common;
using UnityEngine;

[CreateAssetMenu(fileName = "ButtonCableDataSO", menuName = "Scriptable Objects/Levels/Button Cable VFX Data")]
public class ButtonCableVfxScriptableObject : ScriptableObject
{
    public Color CableOffColor;
    public Color CableOnColor;

    public float PulseTravelTime;
    
    public ParticleSystemPool ButtonCableVfxPool;
    public ParticleSystemPool ButtonReceiverSplashVfxPool;
}
