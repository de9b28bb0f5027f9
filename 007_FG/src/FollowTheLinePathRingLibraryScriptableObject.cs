/*
 * Asset holding a serialized list of path rings; the property returns that same list instance
 * rather than a copy.
 */
using System.Collections.Generic;
using UnityEngine;
using Levels.FollowTheLine;

[CreateAssetMenu(fileName = "FollowTheLinePathRingLibrarySO", menuName = "Scriptable Objects/FollowTheLinePathRingLibrary")]
public class FollowTheLinePathRingLibraryScriptableObject : ScriptableObject
{
    [SerializeField] private List<FollowTheLinePathRing> _pathRings;

    public List<FollowTheLinePathRing> PathRings => _pathRings;
}
