/*
 * Empty MonoBehaviour that declares no fields, methods or required components.
 */
using UnityEngine;
using FG.Common; 

public class PS4SafeAreaManager : MonoBehaviour
{
}
