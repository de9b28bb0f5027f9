using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Base for components that act only on the listed platforms: Start records whether the
    /// running platform is one of them.
    /// </summary>
    public abstract class PlatformTargetingComponent : MonoBehaviour
    {
        [SerializeField]
        private List<RuntimePlatform> _targetPlatforms = new List<RuntimePlatform>();

        protected bool _usingTargetPlaform;

        protected virtual void Start()
        {
            _usingTargetPlaform = _targetPlatforms.Contains(Application.platform);
        }
    }
}
