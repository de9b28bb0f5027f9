using System.Diagnostics.CodeAnalysis;
using DG.Tweening;
using FG.Common;
using UnityEngine;

public class KitchenIngredientVisualisation : MonoBehaviour
{
    /// <summary>
    /// These offsets are relative to this transform, not world positions.
    /// </summary>
    public float TopOffset; // position (relative to this transform) the item shoots from top is spawned at
    public float BottomOffset; // position (relative to this transform) the item shoots from bottom is spawned at
    
    [SerializeField] private float _gizmoScale = 0.1f;
}
