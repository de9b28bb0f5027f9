/*
 * Holds inspector-assigned references to a jump rope's two end connectors and its scalable rope.
 */
using MIVAREX.Utility;
using UnityEngine;

public class COMMON_JumpRopeRope : MonoBehaviour
{
    [SerializeField, ReadOnly]
    public Transform LeftConnector;
    [SerializeField, ReadOnly]
    public Transform RightConnector;
    [SerializeField, ReadOnly]
    public Transform ScaleableRope;
}
