/*
 * Client-only setup for the entrance of a vacuum tube. Awake gathers the non-trigger colliders of
 * every linked tube section, points the child VacuumEnd back at this object, and gives the next
 * tube's directional-force object a camera override trigger, a ragdoll trigger and start audio.
 * When the ragdoll trigger finishes, the player is marked as inside the tube and their ragdoll
 * ignores the gathered colliders. VacuumEnd later turns that collision back on.
 */
using System.Collections.Generic;
using FG.Common;
using UnityEngine;

public class VacuumStart : FGBehaviour
{
    [SerializeField] private GameObject _nextObjectHolder;
    [SerializeField] private CameraSettingsOverrideData _cameraSettingsOverrideData;

    private List<Collider> _solidColliders;

    public VacuumStartAudio VacuumStartAudio { get; private set; }

    public List<Collider> SolidColliders => _solidColliders;

    private void Awake()
    {
        if (!GameState.HasGameClient)
        {
            Destroy(this);
            return;
        }

        CollectSolidColliders();
        // Inactive children are included, so an end that is disabled at this point is still
        // linked.
        VacuumEnd vacuumEnd = GetComponentInChildren<VacuumEnd>(true);
        if (vacuumEnd != null)
            vacuumEnd.VacuumStart = this;
        // _nextObjectHolder must be assigned. Trigger setup is skipped if no tube, or no force
        // under it, is found.
        Levels.Obstacles.COMMON_VacuumTube vacuumTube = _nextObjectHolder.GetComponentInChildren<Levels.Obstacles.COMMON_VacuumTube>();
        if (vacuumTube != null)
        {
            COMMON_DirectionalForce force = vacuumTube.forceEffectorParent.GetComponentInChildren<COMMON_DirectionalForce>();
            if (force != null)
            {
                AddVacuumStartTriggerComponents(force.gameObject);
            }
        }
    }

    private void CollectSolidColliders()
    {
        _solidColliders = new List<Collider>();
        Levels.Obstacles.COMMON_VacuumTube thisVacuumTube = GetComponent<Levels.Obstacles.COMMON_VacuumTube>();
        while (thisVacuumTube != null)
        {
            foreach (MeshFilter meshFilter in thisVacuumTube.meshFilters)
            {
                Collider col = meshFilter.GetComponent<Collider>();
                if(col != null && !col.isTrigger)
                    _solidColliders.Add(col);
            }
            // The walk moves section to section through nextSectionPivot, and stops when a pivot
            // is missing or has no tube under it.
            thisVacuumTube = thisVacuumTube.nextSectionPivot?.GetComponentInChildren<Levels.Obstacles.COMMON_VacuumTube>();
        }
    }
    
    private void AddVacuumStartTriggerComponents(GameObject obj)
    {
        CameraSettingsOverrideTrigger cameraTrigger = obj.AddComponent<CameraSettingsOverrideTrigger>();
        cameraTrigger.SetData(_cameraSettingsOverrideData);

        COMMON_RagdollTrigger ragdollTrigger = obj.AddComponent<COMMON_RagdollTrigger>();
        ragdollTrigger.OnFinishAction = (fgcc) =>
        {
            fgcc.LocalPlayerRegisterVactubeState(true);
            foreach (Collider col in _solidColliders)
            {
                fgcc.RagdollController.IgnoreCollision(col, true);
            }
        };

        if (GameState.HasGameClient)
        {
            // VacuumEnd reads this to connect its exit audio.
            VacuumStartAudio = obj.AddComponent<VacuumStartAudio>();
        }
    }
}
