/*
 * Lets a ViewModel reuse the logging methods and game-state accessors of the FGBehaviour on the
 * same GameObject by forwarding each call to it. Awake caches that component and asserts that it
 * exists. The forwarding members read the cached field, so they can only be used after Awake has
 * run.
 */
using FG.Common;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;

// convenience class to ease conversion of scripts depending on FGBehaviour to MVVM ones
[RequireComponent(typeof(FGBehaviour))]
public class FGBehaviourViewModel : ViewModel
{
    private FGBehaviour _fgBehaviour;

    protected virtual void Awake()
    {
        _fgBehaviour = GetComponent<FGBehaviour>();
        GDbg.assert(_fgBehaviour != null, "FGBehaviourViewModel must have an attached FGBehaviour Component");
    }

    public void LogDebug(string message)
    {
        _fgBehaviour.LogDebug(message);
    }

    public void LogInfo(string message)
    {
        _fgBehaviour.LogInfo(message);
    }

    public void LogWarning(string message)
    {
        _fgBehaviour.LogWarning(message);
    }

    public void LogError(string message)
    {
        _fgBehaviour.LogError(message);
    }

    public void Log(string message)
    {
        _fgBehaviour.Log(message);
    }

    public void LogFormat(string format, params object[] args)
    {
        _fgBehaviour.LogFormat(format, args);
    }

    public IGameStateView GameState => _fgBehaviour.GameState;
    public IGameStateClientRequests GameStateClientRequester => _fgBehaviour.GameStateClientRequester;
    public IGameStateServerActions GameStateServerActioner => _fgBehaviour.GameStateServerActioner;
}
