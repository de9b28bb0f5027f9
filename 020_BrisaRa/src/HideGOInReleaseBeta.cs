/*
 * DisableObject either destroys the GameObject or only deactivates it, depending on the serialized
 * _destroyGO flag; Awake does nothing.
 */
using System.Runtime.CompilerServices;
using UnityEngine;


public class HideGOInReleaseBeta : MonoBehaviour
{
    [SerializeField]
    private bool _destroyGO;

    private void Awake()
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void DisableObject()
    {
        if (_destroyGO)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
