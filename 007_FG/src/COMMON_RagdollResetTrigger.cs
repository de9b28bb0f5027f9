/*
 * Client-only trigger that gets the local player back up from ragdoll when they enter it, either
 * at once or after a set delay. On hosts with no game client, the component removes itself in
 * Awake. OnFinishAction fires on entry, before any delay. The reset clears the collision-mode
 * override that COMMON_RagdollTrigger switches on.
 */
using System.Collections;
using FG.Common;
using LevelEditor;
using Rennelor;
using MIVAREX.Utility;
using UnityEngine;

public class COMMON_RagdollResetTrigger : FGBehaviour
{
    private float _delay;

    public System.Action<FallGuysCharacterController> OnFinishAction = null;
    
    private WaitForSeconds _waitDelaySeconds;

    void Awake()
    {
        if (!GameState.HasGameClient)
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Set a delay for ragdoll to be reset. Needs to be called before OnTriggerEnter is called.
    /// </summary>
    public void SetDelay(float delay)
    {
        _delay = delay;
        // The wait object is cached here, so a positive delay without this call leaves the
        // coroutine waiting on null.
        _waitDelaySeconds = Rennelor.Tools.Utils.CoroutineUtils.WaitForSeconds.Get(_delay);
    }

    void OnTriggerEnter(Collider other)
    {
        TryResetRagdoll(other);
    }

    void TryResetRagdoll(Collider other)
    {
        if (GameState.IsLocalPlayerCollider(other, out var fgcc))
        {
            OnFinishAction?.Invoke(fgcc);

            if (_delay > 0)
            {
                StartCoroutine(DelayedRagdollResetRoutine(fgcc));
            }
            else
            {
                ResetRagdoll(fgcc);
            }
        }
    }

    IEnumerator DelayedRagdollResetRoutine(FallGuysCharacterController fgcc)
    {
        yield return _waitDelaySeconds;

        // The null check in ResetRagdoll covers a player destroyed during the delay.
        ResetRagdoll(fgcc);
    }

    void ResetRagdoll(FallGuysCharacterController fgcc)
    {
        if (fgcc != null)
        {
            fgcc.RequestRagdollImmediateGetup();
            fgcc.OverrideCollisionModeForLocalPlayer(false);
        }
    }
}
