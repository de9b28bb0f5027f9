/*
 * Logs an error while boost mode has stayed active for at least the 60-second timeout, measured in
 * unscaled time. Update does the check each frame and limits the error to at most one every 10
 * seconds through _lastErrorTime.
 */
using UnityEngine;
using MIVAREX.Utility;

public class CPUBoost : Singleton<CPUBoost>
{
  const float _boostModeTimeOut = 60.0f;

  void Awake()
  {
    if (!HasInstance)
    {
      RegisterInstance(this);
    }
  }

  // Update is called once per frame
  public void Update ()
  {
    if (_isBoostModeActive)
    {
      float boostModeTime = Time.unscaledTime - _timeOfBoostModeStart;
      if (boostModeTime >= _boostModeTimeOut)
      {
        float sinceLastError = Time.unscaledTime - _lastErrorTime;

        if (sinceLastError > 10.0f)
        {
          var exceeded = Time.unscaledTime - _timeOfBoostModeStart - _boostModeTimeOut;
          GDbg.DebugLogError($"[CPUBoost] Boost made has been enabled now for {((int)sinceLastError)} seconds. {((int)exceeded)} seconds longer than the " +
            $"timeout of {((int)_boostModeTimeOut)} seconds");
          _lastErrorTime = Time.unscaledTime;
        }
      }
    }
  }

  public void StartFastLoad()
  {
  }

  public void EndFastLoad()
  {
  }

  /// <summary>
  /// With float.MaxValue as the start time, the elapsed boost time stays negative until a real
  /// start time is stored.
  /// </summary>
  float _timeOfBoostModeStart = float.MaxValue;
  bool _isBoostModeActive = false;
  float _lastErrorTime = 0.0f;
}
