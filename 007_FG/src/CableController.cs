/*
 * Keeps a cable's on or off effect in step with its connected object. Awake looks up the
 * IButtonActivatable on ConnectedObject, Start applies the current state, and Update applies it
 * again whenever IsActivated differs from the value last applied. PulseCable waits two fixed
 * updates before deciding whether to pulse. When no IButtonActivatable is found, Update and
 * UpdateCabling return without doing anything.
 */
using FG.Common;
using System.Collections;
using System.Collections.Generic;
using Rennelor.Tools.Utils;
using UnityEngine;

/// <summary>
/// The cable associated with a button (IButtonActivatable).
/// </summary>
[RequireComponent(typeof(ButtonCableVfx))]
public class CableController : MonoBehaviour
{
    public FGBehaviour ConnectedObject;

    private ButtonCableVfx _vfxController;
    private IButtonActivatable _buttonActivatableObject;
    /// <summary>
    /// Holds the state last sent to the VFX controller; comparing it each frame means on or off is
    /// played only when the state changes.
    /// </summary>
    private bool _isOn;

    private void Awake()
    {
        _vfxController = GetComponent<ButtonCableVfx>();

        // If the cable has a serialised connected object then use its IButtonActivatable.
        if (ConnectedObject != null)
        {
            if (!ConnectedObject.TryGetComponent(out _buttonActivatableObject))
            {
                Debug.LogError($"CableController: FGBehaviour [{ConnectedObject.name}] is not of type IButtonActivatable.");
            }
        }
    }

    private void Start()
    {
        UpdateCabling();
    }

    private void Update()
    {
        if (_buttonActivatableObject == null)
            return;

        if (_isOn != _buttonActivatableObject.IsActivated)
        {
            UpdateCabling();
        }
    }

    public void PulseCable()
    {
        StartCoroutine(WaitForPulse()); // Wait for up to fixed updates so that the client gets IsActivated before playing the cable pulse
    }

    private IEnumerator WaitForPulse()
    {
        yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForFixedUpdate;
        yield return Rennelor.Tools.Utils.CoroutineUtils.WaitForFixedUpdate;

        // The object is checked after the wait, so a press that activated it in the meantime still
        // pulses.
        if (_buttonActivatableObject.AlwaysPulseCableOnButtonPress || _buttonActivatableObject.IsActivated)
        {
            _vfxController.PlayCablePulse();
        }
    }

    public void UpdateCabling()
    {
        if (_buttonActivatableObject == null)
            return;

        if (_buttonActivatableObject.IsActivated)
        {
            _vfxController.PlayCableOn();
        }
        else
        {
            _vfxController.PlayCableOff();
        }

        _isOn = _buttonActivatableObject.IsActivated;
    }

    /// <summary>
    /// Logs an error and returns false when ConnectedObject is missing or does not implement
    /// IButtonActivatable; returns true otherwise.
    /// </summary>
    public bool CheckSetup(float buttonResetTime)
    {
        bool hasSetupIssue = true;

        if (ConnectedObject == null)
        {
            Debug.LogError("Cable has no serialised connected object.", this);
            hasSetupIssue = false;
        }
        else if (!(ConnectedObject is IButtonActivatable))
        {
            Debug.LogError("Cable's connected object does not implement the interface IButtonActivatable.", ConnectedObject);
            hasSetupIssue = false;
        }

        return hasSetupIssue;
    }
}
