/*
 * Records Time.realtimeSinceStartup at init and at boot completion and logs each value; both are
 * seconds since app start, not the gap between them.
 */
using BrisaRa;
using BrisaRa.UI;
using UnityEngine;
using MIVAREX.Utility;
using DG.Tweening;

public class BootTimeLogger
{
    public float InitCompleteTime;
    public float BootCompleteTime;

    public void InitComplete()
    {
        InitCompleteTime = Time.realtimeSinceStartup;
        GDbg.DebugLog("[Boot] Init Time: " + InitCompleteTime);
    }

    public void BootComplete()
    {
        BootCompleteTime = Time.realtimeSinceStartup;
        GDbg.DebugLog("[Boot] Boot Time: " + BootCompleteTime);
    }
}
