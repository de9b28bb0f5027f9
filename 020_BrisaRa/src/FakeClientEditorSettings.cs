/*
 * Asset holding editor-side automated client options: the behaviour, the matchmaking environment,
 * the number of fake clients, soak choices, outfit and show selection, and a lobby code. It is
 * loaded by its fixed name from a Resources folder, and Load returns null when the asset is
 * absent.
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;


using FG.Common;

[CreateAssetMenu(fileName = "Fake Client Editor Settings", menuName = "Automation/Fake Client Editor Settings")]
public class FakeClientEditorSettings : ScriptableObject
{
    [Header("General Settings")]
    public AutomatedClient.BehaviourSetting Behaviour;
    public MatchmakingEnvironment Environment;
    public int FakeClientsCount = 1;

    public bool SoakWithFakeClients = false;
    public bool SoakWithBots = false;
    public int ExpectedBotCount = 30;

    public bool ChooseRandomOutfit;
    public string ShowToSelect;

    public string LobbyCode;
    public const string Filename = "Fake Client Editor Settings";

    public static FakeClientEditorSettings Load()
    {
        return Resources.Load<FakeClientEditorSettings>(Filename);
    }
}
