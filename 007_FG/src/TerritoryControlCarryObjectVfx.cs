/*
 * Shows a team-coloured effect on a carried object's mesh through a MaterialPropertyBlock, driven
 * by the CarryObject's carry events. Awake subscribes to those events and writes _IsActive 0 so
 * the effect starts hidden. Starting a carry sets _IsActive to 1 and _Control to a team value.
 * Stopping a carry only resets _IsActive, leaving _Control at its last value. OnDestroy looks up
 * the CarryObject again to unsubscribe.
 */
using FG.Common;
using UnityEngine;

[RequireComponent(typeof(CarryObject))]
public class TerritoryControlCarryObjectVfx : MonoBehaviour
{
    private const int BlueTeamVFXValue = -1;
    private const int YellowTeamVFXValue = 1;
    private const string MPB_IsActive = "_IsActive";
    private const string MPB_Control = "_Control";

    private CarryObject _carryObject;
    private MeshRenderer _meshRenderer;
    private MaterialPropertyBlock _materialPropertyBlock;

    private void Awake()
    {
        _carryObject = GetComponent<CarryObject>();
        _meshRenderer = GetComponentInChildren<MeshRenderer>();

        if (_carryObject != null)
        {
            _carryObject.OnStartBeingCarried += OnStartBeingCarried;
            _carryObject.OnStopBeingCarried += OnStopBeingCarried;
        }

        // One block is reused for every update, and each SetPropertyBlock applies every value the
        // block holds, so _Control stays in it between carries.
        _materialPropertyBlock = new MaterialPropertyBlock();
        _materialPropertyBlock.SetInt(MPB_IsActive, 0);
        _meshRenderer.SetPropertyBlock(_materialPropertyBlock);
    }

    private void OnDestroy()
    {
        CarryObject carryObject = GetComponent<CarryObject>();

        if (carryObject != null)
        {
            carryObject.OnStartBeingCarried -= OnStartBeingCarried;
            carryObject.OnStopBeingCarried -= OnStopBeingCarried;
        }
    }

    private void OnStartBeingCarried(FallGuysCharacterController carrier)
    {
        if (carrier != null)
        {
            // This is heavily dependent on boolean order in shader
            int vfxValue;
            switch (carrier.TeamID)
            {
                // Each team maps to the other team's constant: a Blue carrier sends 1 and a Yellow
                // carrier sends -1. Any other team logs an error and changes nothing.
                case TeamIdentity.TeamID.Blue: vfxValue = YellowTeamVFXValue; break;
                case TeamIdentity.TeamID.Yellow: vfxValue = BlueTeamVFXValue; break;
                default:
                    Debug.LogError("TerritoryControl_Tile: Trying to set the team control value but the team in control is not the blue or the yellow team.");
                    return;
            }

            _materialPropertyBlock.SetInt(MPB_IsActive, 1);
            _materialPropertyBlock.SetFloat(MPB_Control, vfxValue);
            _meshRenderer.SetPropertyBlock(_materialPropertyBlock);
        }
    }

    private void OnStopBeingCarried(FallGuysCharacterController carrier)
    {
        if (carrier != null)
        {
            _materialPropertyBlock.SetInt(MPB_IsActive, 0);
            _meshRenderer.SetPropertyBlock(_materialPropertyBlock);
        }
    }
}
