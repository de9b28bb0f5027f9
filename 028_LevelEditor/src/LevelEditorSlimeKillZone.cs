using UnityEngine;
using Albenia.Framework;
using Events;
using FG.Common;

public class LevelEditorSlimeKillZone : MonoBehaviour
{
    //Reference to the LevelEditorLavaController so the SlimeKillZone can move the lava
    public LevelEditorLavaController lava;

    //When the other collider hits the trigger...
    private void OnTriggerEnter(Collider other)
    {
        // if we are in test then rising lava means time to try again
        if (LevelEditorManager.Instance.IsInTest())
        {
            if (lava.IsNotNull())
            {
                lava.ResetHeightAndVelocity();
                lava.StopGoop();
                LevelEditorManager.Instance.GameMode.PauseSlimeMovement(true);
            }

            Broadcaster.Instance.RaiseEvent(new LevelEditorTestFailedEvent());
            return;
        }

        //Call the ResetHeight() function in its lower default position
        if (lava.IsNotNull())
        {
            lava.ResetHeight();
        }

        //Call the ConsiderTeleporting() function on the LevelEditorCheckpointManager.Instance singleton
        LevelEditorCheckpointManager.Instance.ConsiderTeleporting(other);
    }
}
