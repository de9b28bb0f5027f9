using System;
using UnityEngine;

/// <summary>
/// Passes this object's collision and trigger messages on to subscribers, so another component
/// can react to a collider it does not sit beside.
/// </summary>
public class ColliderEvents : MonoBehaviour
{
    public event Action<Collision> OnCollisionEnterAction;
    public event Action<Collision> OnCollisionStayAction;
    public event Action<Collision> OnCollisionExitAction;
    public event Action<Collider> OnTriggerEnterAction;
    public event Action<Collider> OnTriggerStayAction;
    public event Action<Collider> OnTriggerExitAction;

    private void OnCollisionEnter(Collision collision) => OnCollisionEnterAction?.Invoke(collision);
    private void OnCollisionStay(Collision collision) => OnCollisionStayAction?.Invoke(collision);
    private void OnCollisionExit(Collision collision) => OnCollisionExitAction?.Invoke(collision);
    private void OnTriggerEnter(Collider other) => OnTriggerEnterAction?.Invoke(other);
    private void OnTriggerStay(Collider other) => OnTriggerStayAction?.Invoke(other);
    private void OnTriggerExit(Collider other) => OnTriggerExitAction?.Invoke(other);
}
