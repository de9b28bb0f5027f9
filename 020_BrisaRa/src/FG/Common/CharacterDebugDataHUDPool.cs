/*
 * Object pool for CharacterDebugDataHUD built on UnityObjectPool: each HUD's GameObject is
 * activated when handed out for use and deactivated when returned, while Start only calls the base
 * pool.
 */
using UnityEngine;
using BrisaRa;

namespace FG.Common
{
    public class CharacterDebugDataHUDPool : UnityObjectPool<CharacterDebugDataHUD>
    {
        protected override void Start()
        {
            base.Start();
        }

        protected override void PrepareObjectForUse(CharacterDebugDataHUD dataTracker)
        {
            dataTracker.gameObject.SetActive(true);
        }

        protected override void PrepareObjectForStorage(CharacterDebugDataHUD dataTracker)
        {
            dataTracker.gameObject.SetActive(false);
        }
    }
}
