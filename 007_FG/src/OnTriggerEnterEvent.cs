/*
 * Forwards Unity trigger-enter callbacks to whatever handler OnTriggerEnterAction holds.
 */
using UnityEngine;
using System;

public class OnTriggerEnterEvent : MonoBehaviour
{
    public Action<Collider> OnTriggerEnterAction;

    public void OnTriggerEnter(Collider other)
    {
        OnTriggerEnterAction?.Invoke(other);
    }
}
