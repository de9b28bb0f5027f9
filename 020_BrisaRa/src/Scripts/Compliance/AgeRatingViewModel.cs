/*
 * Sets ShowAge once on Awake, from whether RegionLockingManager reports a locked region among the
 * serialized countries.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;
using MIVAREX.Utility;

namespace Scripts.Compliance
{
    public class AgeRatingViewModel : ViewModel
    {
        [SerializeField]
        private string[] Countrys;

        public bool ShowAge { get; private set; }

        private void Awake()
        {
            ShowAge = Singleton<RegionLockingManager>.Instance.HasLockedRegion(Countrys);
        }
    }
}
