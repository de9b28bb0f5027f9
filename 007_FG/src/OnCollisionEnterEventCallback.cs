using System;

using UnityEngine;

/// <summary>
/// Relays Unity's OnCollisionEnter to code that has no MonoBehaviour on this object.
/// </summary>
public class OnCollisionEnterEventCallback : MonoBehaviour
{
    public Action<Collision> OnCollisionEnterAction;

    private void OnCollisionEnter(Collision collision)
    {
        // If here is not null it means it has subscribers
        OnCollisionEnterAction?.Invoke(collision);
    }
}
