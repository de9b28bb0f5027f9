using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class ForcedReset : MonoBehaviour
{
    private void Update()
    {
        //if the player presses reset, restart the scene
        if (CrossPlatformInputManager.GetButtonDown("ResetObject"))
        {
            // Loads the first loaded scene by name in single mode, which unloads all other loaded
            // scenes.
            SceneManager.LoadScene( SceneManager.GetSceneAt(0).name );
        }
    }
}
