/*
 * Measures wall-clock time between consecutive Update calls, unaffected by Time.timeScale, and
 * exposes it as RealDeltaTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimeManager: MIVAREX.Utility.Singleton<TimeManager>
{
    private float _currentRealTimeSinceStartUp = 0.0f;

    public float RealDeltaTime { get; private set; }

    private void Awake()
    {
        _currentRealTimeSinceStartUp = Time.realtimeSinceStartup;
    }

    // documentation for these elements: https://docs.unity3d.com/ScriptReference/Time.html
    private void Update()
    {
        float currentTime = Time.realtimeSinceStartup;
        // The first Update measures from Awake. Until then RealDeltaTime stays 0.
        RealDeltaTime = currentTime - _currentRealTimeSinceStartUp;
        _currentRealTimeSinceStartUp = currentTime;
    }
}
