/*
 * Designer-made asset holding a tag accessory's grab offset and its stun and immunity durations in
 * seconds, as read by TagAccessory.
 */
using UnityEngine;

namespace Levels.Tag
{
    [CreateAssetMenu(fileName = "TagAccessoryData", menuName = "Fall Guys/Character/TagAccessoryData", order = 2)]
    public class TagAccessoryData : ScriptableObject
    {
        public float grabOffset;
        public float taggedStunDuration = 0.5f;
        public float immunityDuration = 2.0f;
    }
}
