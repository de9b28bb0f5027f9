/*
 * Empty camera component; RequireComponent makes Unity add a Camera alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PS4SafeAreaCameraController : MonoBehaviour
{
}
