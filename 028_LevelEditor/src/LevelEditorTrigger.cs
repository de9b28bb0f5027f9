/*
 * Trigger volume that fires its transmitter's networked event while a collider tagged Player stays
 * inside its box collider. CanTrigger gates each firing. In once mode, only the first firing
 * counts until ResetOncePerPlayActions clears it. Otherwise, the first contact fires at once, and
 * later firings wait until the per-frame timer exceeds the cooldown. Enabling the component turns
 * the collider on, and disabling turns it off.
 */
using System;
using UnityEngine;
using Albenia.Framework;

/// <summary>
/// Represents a trigger object that broadcasts a networked message when a player is inside it.
/// </summary>
public class LevelEditorTrigger : LevelEditorDrawableBase, IVolumeObject, IParameterCooldownResponder, IParameterTriggerableResponder
{
    [Header("Trigger Collider")]
    public BoxCollider boxCollider;
    [SerializeField]
    private LevelEditorTransmitter _transmitter;
    private const string _PlayerTag = "Player";   // Tag applied to player colliders
    private float _cooldown;
    private bool _activated = false;
    private float _cooldownTimer = 0;
    private bool _triggerOnce = false;

    UnityEngine.Transform IVolumeObject.transform => transform;

    protected virtual void Awake()
    {
        _cooldownTimer = _cooldown;
    }

    private void OnEnable()
    {
        boxCollider.enabled = true;
        // The timer starts equal to the cooldown, so one frame later it already exceeds it.
        _cooldownTimer = _cooldown;
    }

    private void OnDisable()
    {
        // DO NOT REMOVE: This is to disable the collider when switching to edit mode
        boxCollider.enabled = false;
    }

    private void Update()
    {
        // Counts up every frame, whether or not a player is inside.
        _cooldownTimer += Time.deltaTime;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag(_PlayerTag))
        {
            if (CanTrigger())
            {
                _transmitter.TriggerNetworkedEvent();
                _activated = true;
                // Restarting the timer makes repeat mode wait a full cooldown before the next
                // firing.
                _cooldownTimer = 0;
            }
        }
    }

    public void SetColliderScale(Vector3 scale)
    {
        // For example, scale (-2, y, 1.5) gives a size of (8, 3, 6). The sign is dropped, and the
        // height is fixed at 3.
        boxCollider.size = new Vector3(Mathf.Abs(scale.x) * 4, 3, Mathf.Abs(scale.z) * 4);
    }

    public void ResetOncePerPlayActions()
    {
        _activated = false;
    }
    public void SetRandomCooldown(float minCooldown, float maxCooldown)
    {
        _cooldown = UnityEngine.Random.Range(minCooldown, maxCooldown);
        _cooldownTimer = _cooldown;
    }

    public void SetCooldown(float cd)
    {
        _cooldown = cd;
        _cooldownTimer = _cooldown;
    }

    public void SetTriggerable(bool triggerableOnce)
    {
        _triggerOnce = triggerableOnce;
    }

    public LevelEditorWorldSpaceUI.WorldSpaceUIType GetWSUIType() => LevelEditorWorldSpaceUI.WorldSpaceUIType.TriggerMarker;

    public LevelEditorActiveObjectBase GetActiveObjectBase() => null;

    public LevelEditorTransmitter GetTransmitter()
    {
        return _transmitter;
    }

    private bool CanTrigger()
    {
        // Repeat mode with cooldown 2: the first contact fires because nothing is activated yet,
        // and afterwards more than 2 s of frame time must pass between firings. A cooldown of 0
        // lets it fire after any frame.
        return (_triggerOnce && !_activated) || (!_triggerOnce && (_cooldownTimer > _cooldown || !_activated));
    }

}
