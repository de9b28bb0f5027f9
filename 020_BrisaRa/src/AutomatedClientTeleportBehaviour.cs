/*
 * Teleports the player onto the level's end zone or elimination volume, according to the
 * SelectedBehaviour setting Qualify or Eliminate, after an optional countdown set by
 * -actionCountdown. The countdown drains frame by frame in MatchBehaviour and is refilled by
 * Reset. WaitForGameStartBehaviour calls Reset once any of the countdown has been spent, so each
 * match waits the full time again. Any other setting only runs the countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Levels;
using Levels.Progression;

using FG.Common;

using MIVAREX.Utility;


public class AutomatedClientTeleportBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;

    private const string _teleportCountdownSetting = "-actionCountdown";
    private float? _actionCountdownSetting;
    private float _actionCountdown;
    
    public void Init(AutomatedClient client)
    {
        _client = client;
        _actionCountdownSetting = LoadCountdownSetting();
        if (_actionCountdownSetting.HasValue)
        {
            _actionCountdown = (float)_actionCountdownSetting;
        }
        Debug.Log("Countdown setting set to " + _actionCountdown.ToString());
    }

    /// <summary>
    /// The last "-actionCountdown" value that parses as a float wins; an absent or unparsable value
    /// gives null, and then no countdown runs.
    /// </summary>
    private float? LoadCountdownSetting()
    {
        float? actionCountdownSetting = null;
        var args = Environment.GetCommandLineArgs();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == _teleportCountdownSetting && i + 1 < args.Length)
            {
                var repeatarg = args[i + 1];
                float result = -1;
                if (float.TryParse(repeatarg, out result))
                {
                    actionCountdownSetting = result;
                }
            }
        }
        return actionCountdownSetting;
    }

    public IEnumerator MainMenuBehaviour()
    {
        yield return _client.SelectConfirmButton();
    }

    public IEnumerator WaitForGameStartBehaviour()
    {
        if (_actionCountdownSetting.HasValue)
        {
            // For example, a setting of 5 drained to 0 during a match is set back to 5 before the
            // next one; an untouched 5 is left as it is.
            if (_actionCountdown < (float)_actionCountdownSetting)
            {
                Reset();
            }
            yield return null;
        }
    }

    public IEnumerator MatchBehaviour()
    {
        if (_actionCountdownSetting.HasValue)
        {
            while (_actionCountdown > 0.0f)
            {
                _actionCountdown -= Time.deltaTime;
                yield return null;
            }
        }
        if (_client.SelectedBehaviour == AutomatedClient.BehaviourSetting.Qualify)
        {
            yield return AttemptQualify();
        }
        else if (_client.SelectedBehaviour == AutomatedClient.BehaviourSetting.Eliminate)
        {
            yield return AttemptElimination();
        }
    }
    private IEnumerator AttemptQualify()
    {
        yield return AttemptTeleportTo<COMMON_ObjectiveReachEndZone>();
    }

    private IEnumerator AttemptElimination()
    {
        yield return AttemptTeleportTo<COMMON_PlayerEliminationVolume>();
    }

    /// <summary>
    /// Uses the first T found and places the player at the top centre of its collider's bounds: a
    /// centre of (10, 2, 4) with a top of 3 gives (10, 3, 4). The one-second wait happens even when
    /// no target or collider is found and nothing is teleported.
    /// </summary>
    private IEnumerator AttemptTeleportTo<T>() where T : MonoBehaviour
    {
        T targetComponent = GameObject.FindObjectOfType<T>();
        if (targetComponent != null)
        {
            var targetCollider = targetComponent.GetComponent<Collider>();
            if (targetCollider != null)
            {
                Vector3 teleportPosition = new Vector3(targetCollider.bounds.center.x, targetCollider.bounds.max.y, targetCollider.bounds.center.z);
                AutomatedClient.RequestTeleportPlayer(_client.FallGuysCharacterController.NetObject, teleportPosition);
            }
        }
        yield return new WaitForSeconds(1.0f);
    }

    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    public void Reset()
    {
        if (_actionCountdownSetting.HasValue)
        {
            _actionCountdown = (float)_actionCountdownSetting;
        }
    }
}
