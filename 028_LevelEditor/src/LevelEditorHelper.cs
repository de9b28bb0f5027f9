using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on each placed object: shows its gizmos and its alignment helpers. While the object is moved, its helper
/// snaps it onto the axes of the other objects' helpers that are close enough, and remembers those links so the
/// helper lines can be shown and cleared again.
/// </summary>
public partial class LevelEditorHelper : MonoBehaviour
{
    public enum RotationDirection
    {
        None,
        TiltUp,
        TiltDown,
        TiltLeft,
        TiltRight,
        RotateLeft,
        RotateRight,
        Reset,
        MultiselectReset,
    }

    // Every helper that currently shows links, so a level reset can drop them all at once.
    private static readonly HashSet<LevelEditorHelper> _helpersWithLinks = new HashSet<LevelEditorHelper>();

    [SerializeField]
    private float _snapDistance = 0.25f;
    [SerializeField]
    private GameObject[] _gizmos = null;
    [SerializeField]
    private GameObject _projectileGizmo = null;

    private readonly List<LevelEditorHelper> _links = new List<LevelEditorHelper>();

    public IReadOnlyList<LevelEditorHelper> Links => _links;

    public static void Clear()
    {
        foreach (LevelEditorHelper helper in _helpersWithLinks)
        {
            if (helper != null)
            {
                helper._links.Clear();
            }
        }
        _helpersWithLinks.Clear();
    }

    /// <summary>
    /// Aligns this object with the other helper on each horizontal axis whose distance is within the snap distance,
    /// and links the two when any axis snapped.
    /// </summary>
    public void SnapTo(LevelEditorHelper other)
    {
        Vector3 position = transform.position;
        Vector3 otherPosition = other.transform.position;
        bool snapped = false;

        if (Mathf.Abs(position.x - otherPosition.x) <= _snapDistance)
        {
            position.x = otherPosition.x;
            snapped = true;
        }
        if (Mathf.Abs(position.z - otherPosition.z) <= _snapDistance)
        {
            position.z = otherPosition.z;
            snapped = true;
        }

        if (!snapped)
        {
            _links.Remove(other);
            return;
        }

        transform.position = position;
        if (!_links.Contains(other))
        {
            _links.Add(other);
        }
        _helpersWithLinks.Add(this);
    }

    public void ClearHelpers()
    {
        _links.Clear();
        _helpersWithLinks.Remove(this);
    }

    public void HideGizmosForObject()
    {
        SetGizmosActive(false);
    }

    private void SetGizmosActive(bool active)
    {
        if (_gizmos != null)
        {
            foreach (GameObject gizmo in _gizmos)
            {
                if (gizmo != null)
                {
                    gizmo.SetActive(active);
                }
            }
        }
        if (_projectileGizmo != null)
        {
            _projectileGizmo.SetActive(active);
        }
    }

    public void ShowGizmosForObject()
    {
        SetGizmosActive(true);
    }

    /// <summary>
    /// Whether any of this object's gizmos is showing.
    /// </summary>
    public bool CurrentlyHasHelper()
    {
        if (_gizmos != null)
        {
            foreach (GameObject gizmo in _gizmos)
            {
                if (gizmo != null && gizmo.activeSelf)
                {
                    return true;
                }
            }
        }
        return _projectileGizmo != null && _projectileGizmo.activeSelf;
    }

    /// <summary>
    /// Re-enables a shown projectile gizmo so it rebuilds its arc from the spawner's current power.
    /// </summary>
    public void UpdateProjectileGizmoSize()
    {
        if (_projectileGizmo != null && _projectileGizmo.activeSelf)
        {
            _projectileGizmo.SetActive(false);
            _projectileGizmo.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        ClearHelpers();
    }
}
