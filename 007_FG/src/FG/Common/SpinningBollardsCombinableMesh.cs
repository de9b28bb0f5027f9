using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Bollards meshes that are to be combined at runtime
    /// </summary>
    /// <remarks>
    /// Overrides <see cref="_sharedMeshID"/> with the value stored in the <see cref="COMMON_SpinningBollards"/> parent that has spawned this.
    ///
    /// Stems from the obvious non-sense of having to set all these values by hand per-bollard AND having to update them whenever the bollards shared mesh ID changes
    /// </remarks>
    public class SpinningBollardsCombinableMesh : COMMON_RuntimeCombinableMesh
    {
        protected override void Awake()
        {
            // Must be set before the base Awake reads it; the parent bollards component has to
            // exist or this throws.
            _sharedMeshID = GetComponentInParent<COMMON_SpinningBollards>().BollardsSharedMeshID;
            base.Awake();
        }
    }
}
