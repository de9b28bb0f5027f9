/*
 * Pools GameObjects for the base pool class, activating each object when it is handed out and
 * deactivating it when it is returned to storage.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.VFX
{
    [Serializable]
    public class GameObjectPool : UnityObjectPool<GameObject>
    {
        protected override void PrepareObjectForUse(GameObject go)
        {
            go.SetActive(true);
        }

        protected override void PrepareObjectForStorage(GameObject go)
        {
            go.SetActive(false);
        }
    }
}
