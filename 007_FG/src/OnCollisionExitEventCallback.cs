using System;

using UnityEngine;

/// <summary>
/// Relays Unity's OnCollisionExit to any subscribed delegate.
/// </summary>
public class OnCollisionExitEventCallback : MonoBehaviour
{
    public Action<Collision> OnCollisionExitAction;

    private void OnCollisionExit(Collision collision)
    {
        // If here is not null it means it has subscribers
        OnCollisionExitAction?.Invoke(collision);
    }
}
