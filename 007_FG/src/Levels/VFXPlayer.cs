/*
 * Plays a pooled one-shot particle effect tied to this transform, used for example by
 * ObjectPassThroughTrigger on a successful pass.
 */
using FG.Common;
using FG.Common.LODs;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels
{
    public class VFXPlayer : MonoBehaviour
    {
        [SerializeField] private ParticleSystemPool _vfx;
        [SerializeField] private Vector3 _offset;

        public void PlayVFX()
        {
            // Passes this transform with the serialized offset and an identity rotation, at high
            // level of detail.
            ObjectPoolManager.Instance.PlayOneShotAndReturn(_vfx, _offset, Quaternion.identity, transform, true, true, LodLevel.High);
        }
    }
}
