/*
 * Client-only setup for the exit of a vacuum tube. In Start it climbs the parent transforms to
 * find an enclosing vacuum tube that has a directional-force child. On that child object it adds
 * three things: a ragdoll reset trigger that clears the player's vacuum-tube state and restores
 * collision with the start's solid colliders, a camera binding reset trigger, and, when a
 * VacuumStart sits above, exit audio linked to the start's audio.
 */
using FG.Common;
using UnityEngine;

public class VacuumEnd : FGBehaviour
{
    [SerializeField] private float _ragdollResetDelay;

    private VacuumStart _vacuumStart;
    public VacuumStart VacuumStart
    {
        get => _vacuumStart;
        set => _vacuumStart = value;
    }

    void Start()
    {
        if (!GameState.HasGameClient)
        {
            // Without a game client, the component removes itself.
            Destroy(this); 
            return;
        }
        TryAddTriggerComponentsToParentVacuumTube(transform);
    }

    private void TryAddTriggerComponentsToParentVacuumTube(Transform transform)
    {
        Transform parent = transform.parent;
        if (parent == null)
            return;
        Levels.Obstacles.COMMON_VacuumTube parentTube = parent.GetComponentInParent<Levels.Obstacles.COMMON_VacuumTube>();
        if(parentTube == null)
            return;
        COMMON_DirectionalForce vacuumForce = parentTube.transform.GetComponentInChildren<COMMON_DirectionalForce>();
        bool foundVacuum = vacuumForce != null;
        // If the tube has no directional force, the search starts again from that tube's own
        // parent and moves upward.
        if (foundVacuum)
            AddVacuumEndTriggerComponents(vacuumForce.gameObject);
        else TryAddTriggerComponentsToParentVacuumTube(parentTube.transform);
    }

    private void AddVacuumEndTriggerComponents(GameObject obj)
    {
        COMMON_RagdollResetTrigger ragdollTrigger = obj.AddComponent<COMMON_RagdollResetTrigger>();
        ragdollTrigger.SetDelay(_ragdollResetDelay);
        ragdollTrigger.OnFinishAction = (fgcc) => fgcc.LocalPlayerRegisterVactubeState(false);

        ragdollTrigger.OnFinishAction = (fgcc) =>
        {
            fgcc.LocalPlayerRegisterVactubeState(false);
            // VacuumStart is set by VacuumStart.Awake and is read when the action fires, not
            // during setup.
            foreach (Collider col in VacuumStart.SolidColliders)
            {
                fgcc.RagdollController.IgnoreCollision(col, false);
            }
        };

        obj.AddComponent<CameraBindingModeResetTrigger>();

        if (GameState.HasGameClient)
        {
            VacuumStart vacuumStart = GetComponentInParent<VacuumStart>();
            if (vacuumStart != null)
            {
                VacuumEndAudio audio = obj.AddComponent<VacuumEndAudio>();
                audio.ConnectToStart(vacuumStart.VacuumStartAudio);
            }
        }
    }
}
