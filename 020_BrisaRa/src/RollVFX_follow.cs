/*
 * Each LateUpdate, places this object at the tracked transform's position shifted vertically by
 * _offset, or does nothing when no track is set.
 */
using UnityEngine;

public class RollVFX_follow : MonoBehaviour
{
    [SerializeField] private Transform _track;
    [SerializeField] private float _offset = -3.6f;

    private void LateUpdate()
    {
        if (!_track)
            return;

        Vector3 pos = _track.position;
        pos.y += _offset;
        transform.position = pos;
    }
}
