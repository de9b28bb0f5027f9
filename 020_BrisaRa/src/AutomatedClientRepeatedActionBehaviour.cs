/*
 * Repeats one action on every match frame, chosen by the client's SelectedBehaviour: a jump, a
 * dive, emote 1, or holding grab on. Any other setting only waits a frame. The menu phase presses
 * confirm; the other phases and Reset do nothing.
 */
using System.Collections;
using System.Collections.Generic;

using Levels;
using UnityEngine;

using FG.Common;

using MIVAREX.Utility;


public class AutomatedClientRepeatedActionBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;

    public void Init(AutomatedClient client)
    {
        _client = client;
    }

    public IEnumerator MainMenuBehaviour()
    {
        yield return _client.SelectConfirmButton();
    }

    public IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }

    public IEnumerator MatchBehaviour()
    {
        // Read on every call, so a change to SelectedBehaviour takes effect on the next match
        // frame.
        if (_client.SelectedBehaviour == AutomatedClient.BehaviourSetting.Jump)
        {
            _client.CharacterController.Jump();
        }
        else if (_client.SelectedBehaviour == AutomatedClient.BehaviourSetting.Dive)
        {
            _client.CharacterController.Dive();
        }
        else if (_client.SelectedBehaviour == AutomatedClient.BehaviourSetting.Emote)
        {
            _client.CharacterController.Emote(1);
        }
        else if (_client.SelectedBehaviour == AutomatedClient.BehaviourSetting.GrabIdle)
        {
            _client.CharacterController.ToggleGrab(true);
        }
        yield return null;
    }

    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

       public void Reset()
    {
    }
}
