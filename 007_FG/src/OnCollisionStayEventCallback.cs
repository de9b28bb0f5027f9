using System;

using UnityEngine;

/// <summary>
/// Relays Unity's OnCollisionStay to any subscribed delegate.
/// </summary>
public class OnCollisionStayEventCallback : MonoBehaviour
{
    public Action<Collision> OnCollisionStayAction;

    private void OnCollisionStay(Collision collision)
    {
        // If here is not null it means it has subscribers
        OnCollisionStayAction?.Invoke(collision);
    }
}
