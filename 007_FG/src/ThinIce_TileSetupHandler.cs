/*
 * Holds a serialized list of transforms and has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThinIce_TileSetupHandler : MonoBehaviour
{
    [SerializeField] List<Transform> _variations;
}
