/*
 * Base for the player update managers. It forwards Unity's FixedUpdate, Update and LateUpdate to
 * abstract hooks. Once GameIsStarting enables it, a coroutine calls the late fixed hook once after
 * each fixed update.
 */
using System.Collections;
using Rennelor.Tools.Utils;

using UnityEngine;

using FG.Common;

public abstract class PlayerUpdateManager : FGBehaviour
{
    private IEnumerator _lateFixedUpdateCR;

    protected abstract void OnManagedLateFixedUpdate();
    protected abstract void OnManagedFixedUpdate();
    protected abstract void OnManagedLateUpdate();
    protected abstract void OnManagedUpdate();

    public abstract void RegisterPlayer(FallGuysCharacterController fgcc, bool isLocalPlayer);
    public abstract void UnregisterPlayer(FallGuysCharacterController fgcc);
    public abstract void UnregisterAllPlayers();

    public virtual void GameIsStarting()
    {
        enabled = true;

        _lateFixedUpdateCR = LateFixedUpdate();
        StartCoroutine(_lateFixedUpdateCR);
    }

    /// <summary>
    /// Loops until stopped; each pass waits on CoroutineUtils.WaitForFixedUpdate and then runs the
    /// late fixed hook.
    /// </summary>
    private IEnumerator LateFixedUpdate()
    {
        while (true)
        {
            yield return CoroutineUtils.WaitForFixedUpdate;

            OnManagedLateFixedUpdate();
        }
    }

    protected virtual void OnDestroy()
    {   
        // Null if GameIsStarting never reached this base method.
        if (_lateFixedUpdateCR != null)
        {
            StopCoroutine(_lateFixedUpdateCR);
        }
    }

    private void FixedUpdate() 
    {
        OnManagedFixedUpdate();
    }

    private void Update()
    {
        OnManagedUpdate();
    }

    private void LateUpdate()
    {
        OnManagedLateUpdate();
    }
}
