/*
 * Keeps one scene-wide instance that owns a trigger volume below the level. Players who fall into
 * it are teleported to the current respawn transform, and during play other rigidbodies with a
 * self-respawner are respawned. Start checks that the volume exists and is a trigger, disabling
 * the object if not, then places the volume relative to the kill plane; SetAtLowestPlaceablePoint
 * later moves it beneath the lowest placed object. Checkpoint zones register here and report
 * arrivals, which update the editor manager's current checkpoint and may play a VFX.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Albenia.Framework;
using MIVAREX.Utility;
using Levels.Obstacles;
using FG.Common;
using FG.Common.Fraggle;

public class LevelEditorCheckpointManager : MonoBehaviour
{
    /// <summary>
    /// The last instance to wake becomes Instance, and OnDestroy clears it.
    /// </summary>
    static LevelEditorCheckpointManager _instance;
    [SerializeField]
    private Collider _teleportVolume;
    [SerializeField]
    List<LevelEditorCheckpointZone> _checkpointZones;
    /// <summary>
    /// Starting height passed to the kill plane calculation before any placed objects are
    /// considered.
    /// </summary>
    float _defaultHeight = -75.0f;

    public static LevelEditorCheckpointManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        if (_teleportVolume == null)
        {
            GDbg.assert(false,
                "CheckpointManager (" + name + ") had no associated collision volume - disabling GameObject",
                this);
            gameObject.SetActive(false);
        }
        else if (!_teleportVolume.isTrigger)
        {
            GDbg.assert(false,
                "CheckpointManager (" + name + ") collision volume is not marked as a trigger - disabling GameObject",
                this);
            gameObject.SetActive(false);
        }
        else
        {
            _teleportVolume.transform.position = PositionBasedOnCollisionVolumeHeight(new Vector3(transform.position.x, _defaultHeight, transform.position.z));
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // When an editor manager is present, slime game modes skip teleporting here entirely.
        if (Helpers.IsNotNull(LevelEditorManager.Instance) && GameModeManager.CurrentGameModeData.IncludesSlime()) return;
        ConsiderTeleporting(other);
    }

    public void ConsiderTeleporting(Collider other)
    {
        FallGuysCharacterController fgController;
        if (GameStateView.Instance != null && GameStateView.Instance.IsPlayerCollider(other, out fgController))
        {
            // A teleport that is already pending is left alone, so repeated trigger contacts do
            // not request another.
            if (fgController.TeleportMotorFunction.TeleportRequested)
            {
                return;
            }

            Vector3 teleportPosition;
            Quaternion teleportRotation;

            // Nothing happens if the manager has no respawn transform to give.
            if (LevelEditorManager.Instance.TryGetRespawnTransform(out teleportPosition, out teleportRotation))
            {
                fgController.TeleportMotorFunction.RequestTeleport(teleportPosition, teleportRotation);
            }
        }
        else if (LevelEditorManager.Instance.IsInPlayState() &&
                 (Singleton<PhysicsManager>.Instance.TryGetSelfRespawnerForGameObject(other.attachedRigidbody.gameObject,
                     out COMMON_SelfRespawner selfRespawner)))
        {
            // Non-player objects respawn only in play state, and only when the physics manager has
            // a self-respawner for the rigidbody's object.
            selfRespawner.StartRespawn();
        }
    }

    public void OnCheckpointReached(LevelEditorCheckpointZone checkpoint)
    {
        var manager = LevelEditorManager.Instance;
        // The VFX plays on the first arrival or when the zone differs from the stored checkpoint,
        // compared by instance ID. Re-entering the current checkpoint plays nothing, but the
        // checkpoint is set again either way.
        if(Helpers.IsNotNull(manager.GetCheckpointReached()))
        {
            if(manager.GetCheckpointReached().GetInstanceID() != checkpoint.GetInstanceID())
                TriggerVFX(checkpoint);
        }
        else
        {
            TriggerVFX(checkpoint);
        }

        LevelEditorManager.Instance.SetCheckpointReached(checkpoint);
    }

    public void AddCheckpointZone(LevelEditorCheckpointZone checkpoint)
    {
        // The Contains checks keep the list free of duplicates, and removing an absent zone does
        // nothing.
        if (!_checkpointZones.Contains(checkpoint))
            _checkpointZones.Add(checkpoint);
    }

    public void RemoveCheckpointZone(LevelEditorCheckpointZone checkpoint)
    {
        if (_checkpointZones.Contains(checkpoint))
            _checkpointZones.Remove(checkpoint);
    }

    void TriggerVFX(LevelEditorCheckpointZone cpz)
    {
        if (cpz.ShowVisualsWhenReached)
        {
            var character = LevelEditorManager.Instance.Camera.UserCharacterController;

            if (character != null)
            {
                character.CharacterEventSystem.RaiseEvent(FG.Common.Character.FGEventFactory.GetVfxCheckpointEvent());
            }
        }

    }

    public void SetAtLowestPlaceablePoint()
    {
        // Only game modes that move the kill plane relocate the volume, and an empty level leaves
        // it where it is.
        if (!GameModeManager.CurrentGameModeData.MoveKillPlane) return;

        if (LevelIO.PlaceableObjects.Count != 0)
        {
            var lowestHeight = LevelEditorManager.GetLowestPointOfObjects(LevelIO.PlaceableObjects);

            _teleportVolume.transform.position = PositionBasedOnCollisionVolumeHeight(new Vector3(transform.position.x, lowestHeight, transform.position.z));
        }
    }

    public Vector3 PositionBasedOnCollisionVolumeHeight(Vector3 position)
    {
        // Lowers the position by half the volume's bounds height, so a volume centred on its
        // transform has its top at the kill plane; for example, a kill plane height of -75 with
        // bounds height 10 gives -80.
        return new Vector3(position.x, Singleton<FraggleCommonManager>.Instance.CalculateKillPlaneHeight(position.y) - (_teleportVolume.bounds.size.y * 0.5f), position.z);
    }
}
