/*
 * Forwards the local player's trigger events at a tube's end to the linked VacuumStartAudio.
 * Entering starts the tube loop if it is not already playing, and leaving ends it.
 */
using FG.Common;
using FG.Common.Audio;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;

public class VacuumEndAudio : FGBehaviour
{
    /// <summary>
    /// Must be set, here or through ConnectToStart, before a player touches the trigger.
    /// </summary>
    public VacuumStartAudio _connectedStartAudio;

    public void ConnectToStart(VacuumStartAudio connectedStartAudio)
    {
        _connectedStartAudio = connectedStartAudio;
    }

    private void OnTriggerEnter(Collider other)
    {
        FallGuysCharacterController fgcc = null;
        if (GameState.IsPlayerCollider(other, out fgcc))
        {
            if (fgcc.IsLocalPlayer && !_connectedStartAudio.IsPlayerInVacuum)
            {
                _connectedStartAudio.StartVacuumTubeLoop(fgcc);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        FallGuysCharacterController fgcc = null;
        if (GameState.IsPlayerCollider(other, out fgcc))
        {
            if (fgcc.IsLocalPlayer)
            {
                _connectedStartAudio.EndVacuumTubeLoopIfPlaying();
            }
        }
    }
}
