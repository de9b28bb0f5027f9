/*
 * Component, limited to one per object, that stores an application id set in the inspector.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
    [SerializeField]
    private uint _appId;
}
