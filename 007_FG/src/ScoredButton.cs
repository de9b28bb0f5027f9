/*
 * Button that a manager can mark as a scoring target. On the server, pressing an active target
 * raises a ButtonBasherScoredEvent, awards one point to the last triggering FGCC's net object, and
 * sends the cleared target flag through UpdateVisuals. UpdateVisuals then swaps the material and
 * refreshes the lit state.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using Events;

public class ScoredButton : COMMON_Button
{
    private const int ScoreValue = 1;

    [SerializeField]
    private MeshRenderer _meshRenderer;

    [SerializeField]
    private Material _activeTargetMaterial;
    [SerializeField]
    private Material _standardMaterial;

    private uint _managerInstanceId;

    private bool _isAnActiveTarget = false;

    private int _indexUpdateVisuals;

    protected override void RegisterRemoteMethods()
    {
        // RaiseChangeActiveTargetNetworkAction uses the returned index to invoke UpdateVisuals.
        _indexUpdateVisuals = RegisterRemoteMethod("UpdateVisuals", typeof(System.Action<bool>));
        base.RegisterRemoteMethods();
    }

    /// <summary>
    /// During play only the server acts: it lets the button reset again and sends the new flag over
    /// the network. Before play, the button is primed and its visuals are updated locally.
    /// </summary>
    public void SetAsActiveTarget(uint managerId)
    {
        _isAnActiveTarget = true;
        _managerInstanceId = managerId;

        if (GameState.IsGamePlaying)
        {
            if (GameState.IsGameServer)
            {
                AllowButtonToReset(true);
            }

            RaiseChangeActiveTargetNetworkAction(_isAnActiveTarget);
        }
        else
        {
            if (_isAnActiveTarget)
            {
                ImmediatelySetButtonAsPrimed();
            }

            UpdateVisuals(_isAnActiveTarget);
        }
    }

    public override void PressButton(float buttonPressedFixedSimulationTime)
    {
        base.PressButton(buttonPressedFixedSimulationTime);

        if (_isAnActiveTarget && GameState.IsGameServer)
        {
            AllowButtonToReset(false);

            Broadcaster.Instance.RaiseEvent(new ButtonBasherScoredEvent(_managerInstanceId, this));
            ScorePoint();

            // ScorePoint has already cleared the flag, so false is sent.
            RaiseChangeActiveTargetNetworkAction(_isAnActiveTarget);
        }
    }

    protected override bool IsActuallyLit(bool isLit)
    {
        // An active target shows as lit whenever isLit is true; otherwise the base rule decides.
        return (isLit && _isAnActiveTarget) || base.IsActuallyLit(isLit);
    }

    private void ScorePoint()
    {
        _isAnActiveTarget = false;

        GameStateServerActioner.AwardPoints(this.LastTriggeringFGCC.NetObject, ScoreValue);
    }

    private void RaiseChangeActiveTargetNetworkAction(bool isActiveTarget)
    {
        GDbg.assert(GameState.IsGameServer);
        if (GameState.IsGameServer)
        {
            InvokeMethodEverywhere(_indexUpdateVisuals, isActiveTarget);
        }
    }

    public void UpdateVisuals(bool isActiveTarget)
    {
        _isAnActiveTarget = isActiveTarget;

        _meshRenderer.material = isActiveTarget ? _activeTargetMaterial : _standardMaterial;

        // Lit visuals follow whether the button is currently primed.
        UpdateLitVisuals(_currentButtonState == ButtonState.Primed);
    }
}
