/*
 * Drives an automated client other than player one. About every second it clears client state
 * while disconnected, waits for the game to start while connected before play, or runs the in-game
 * behaviour once play has begun. It also swaps the Soak behaviour, which it won't run, for random
 * behaviour or for no behaviour.
 */
using Rennelor.Automation.Utility;
using MIVAREX.Utility;
using BrisaRa;
using System.Collections;
using UnityEngine;

public class SecondaryAutomatedClient : AutomatedClient
{

    public override IEnumerator AutomatedClientLoop()
    {
        while (IsAlive)
        {
            if (IsConnectedToServer())
            {
                if (!Singleton<GlobalGameStateClient>.Instance.GameStateView.IsGamePlaying)
                {
                    // Keyboard input goes to this client's player number, or to 0 when none is
                    // set, before it waits for the start.
                    MenuController.SetKeyboardAsActive(PlayerNumber.GetValueOrDefault(), new int[] { 0 });

                    yield return Behaviour.WaitForGameStartBehaviour();
                }
                else
                {
                    yield return ApplyInGameBehaviour();
                }
            }
            else
            {
                ClearClientState();
            }

            yield return new WaitForSeconds(1f);
        }
    }

    protected override IAutomatedClientBehaviour LoadBehaviour(BehaviourSetting setting)
    {
        switch (setting)
        {
            case BehaviourSetting.Soak:
                // Soak can't be used for anything but player one clients
                Debug.LogWarning($"[{nameof(AutomatedClient)}] {setting} is only enabled for player one. Player {PlayerNumber} will use {BehaviourSetting.Random}");
                // If named Idle clients on the commandline, use no behaviour to keep all clients idle
                if (CommandLineUtils.HasCommandLineArg("-idleClients"))
                {
                    return new AutomatedClientNoBehaviour();
                }
                else
                {
                    return new AutomatedClientRandomBehaviour();
                }

        }

        // Every setting other than Soak falls through to the base class's choice.
        return base.LoadBehaviour(setting);

    }

}
