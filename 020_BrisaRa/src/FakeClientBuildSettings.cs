/*
 * Asset holding launch options for an automated client build, loaded by its fixed name from a
 * Resources folder; Load returns null when no such asset exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


[CreateAssetMenu(fileName = "Fake Client Build Settings", menuName = "Automation/Fake Client Build Settings")]
public class FakeClientBuildSettings : ScriptableObject
{
    public bool StartOnLaunch = false;
    public bool WaitForMatchmaking = false;
    public string LaunchBehaviour = "";

    public const string Filename = "Fake Client Build Settings";

    public static FakeClientBuildSettings Load()
    {
        return Resources.Load<FakeClientBuildSettings>(Filename);
    }
}
