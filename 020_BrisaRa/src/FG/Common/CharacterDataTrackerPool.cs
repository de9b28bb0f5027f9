/*
 * Object pool for CharacterDataTracker built on UnityObjectPool: a tracker's GameObject is
 * activated when handed out and deactivated when stored, and Start only defers to the base pool.
 */
using UnityEngine;

namespace FG.Common
{
    public class CharacterDataTrackerPool : UnityObjectPool<CharacterDataTracker>
    {
        protected override void Start()
        {
            base.Start();
        }

        protected override void PrepareObjectForUse(CharacterDataTracker dataTracker)
        {
            dataTracker.gameObject.SetActive(true);
        }

        protected override void PrepareObjectForStorage(CharacterDataTracker dataTracker)
        {
            dataTracker.gameObject.SetActive(false);
        }
    }
}
