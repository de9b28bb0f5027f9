using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

/// <summary>
/// Cached data for wall prefabs to avoid having to get data from components when importing.
/// </summary>
public class LevelEditorWallCachedPrefabData : MonoBehaviour
{
    [SerializeField]
    private float _defaultSize = 4;

    [SerializeField]
    private BoxCollider _collider;

    [SerializeField]
    private Renderer _renderer;

    [SerializeField]
    private List<Collider> _secondaryColliders;

    /// <summary>
    /// The collider's z-size takes precedence over the serialized default of 4 when a collider is
    /// assigned.
    /// </summary>
    public float DefaultSize { get { return _collider.IsNull() ? _defaultSize : _collider.size.z; } }
    public BoxCollider BoxCollider { get { return _collider; } }
    public Renderer Renderer { get { return _renderer; } }
    public List<Collider> SecondaryColliders { get { return _secondaryColliders; } }
}
