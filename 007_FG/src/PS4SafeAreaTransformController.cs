/*
 * Empty MonoBehaviour that declares no fields, methods or required components.
 */
using UnityEngine;

public class PS4SafeAreaTransformController : MonoBehaviour
{
}
