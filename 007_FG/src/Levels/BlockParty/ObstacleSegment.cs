/*
 * Describes one obstacle segment: its length, which the scroller uses to place segments end to
 * end, and its width for the editor outline. It can also turn on an optional object when few
 * unqualified players remain.
 */
using FG.Common.AI;
using UnityEngine;

namespace Levels.BlockParty
{
    public class ObstacleSegment : MonoBehaviour
    {
        public const int InvalidUnqualifiedPlayerCount = -1;
        
        [SerializeField] private float _segmentLength;
        [SerializeField] private float _segmentWidth = 40f;
        public float SegmentLength => _segmentLength;
        public float SegmentWidth => _segmentWidth;

        [SerializeField] private int _lowPlayerObjectAppearanceThreshold = 10;

        [SerializeField] private GameObject _lowPlayerCountGameObject;

        /// <summary>
        /// With the default threshold of 10, a count of 10 shows the object and 11 hides it. A
        /// count of −1, or no object assigned, leaves its state unchanged.
        /// </summary>
        public void ToggleLowPlayerObject(int unqualifiedPlayerCount)
        {
            if (_lowPlayerCountGameObject != null && unqualifiedPlayerCount != InvalidUnqualifiedPlayerCount)
            {
                _lowPlayerCountGameObject.SetActive(unqualifiedPlayerCount <= _lowPlayerObjectAppearanceThreshold);
            }
        }

        private void OnDrawGizmos()
        {
            if (!Application.isPlaying)
            {
                Gizmos.color = Color.white;
                // The outline box starts at the transform and extends SegmentLength along world
                // +z, so its centre sits half a length ahead.
                Vector3 position = transform.position + new Vector3(0, -0.3f, SegmentLength / 2);
                Gizmos.DrawWireCube(position, new Vector3(SegmentWidth, 0.65f, SegmentLength));
            }
        }
    }
}
