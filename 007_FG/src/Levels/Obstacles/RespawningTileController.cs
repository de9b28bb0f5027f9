/*
 * Lets the tiles in a list be triggered by position over the network. Awake gives each tile this
 * controller and its list index. The Server methods send that index to TriggerTileSteppedOn or
 * TriggerTileRespawn through InvokeMethodEverywhere, and those handlers forward the call to the
 * tile at that position.
 */
using FG.Common.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Levels.Obstacles
{
    public class RespawningTileController : RMIBehaviour
    {
        [SerializeField]
        private List<COMMON_RespawningTile> _respawningTiles;
        private int _indexTriggerTileSteppedOn;
        private int _indexTriggerTileRespawn;

        protected override void Awake()
        {
            base.Awake();

            SetRespawningTilesData();
        }

        protected override void RegisterRemoteMethods()
        {
            _indexTriggerTileSteppedOn = RegisterRemoteMethod(nameof(TriggerTileSteppedOn), typeof(Action<int>));
            _indexTriggerTileRespawn = RegisterRemoteMethod(nameof(TriggerTileRespawn), typeof(Action<int>));
        }

        private void SetRespawningTilesData()
        {
            // Indices travel over the network, so the list order has to be the same on every
            // instance; an out-of-range index throws in the handlers.
            for (int i = 0; i < _respawningTiles.Count; i++)
            {
                _respawningTiles[i].SetData(this, i);
            }
        }
        
        public void ServerTriggerTileSteppedOn(int tileIndex)
        {
            InvokeMethodEverywhere(_indexTriggerTileSteppedOn, tileIndex);
        }

        public void ServerTriggerTileRespawnRoutine(int tileIndex)
        {
            InvokeMethodEverywhere(_indexTriggerTileRespawn, tileIndex);
        }
        
        public void TriggerTileSteppedOn(int tileIndex)
        {
            _respawningTiles[tileIndex].OnPlatformSteppedOn();
        }
        
        public void TriggerTileRespawn(int tileIndex)
        {
            _respawningTiles[tileIndex].OnTriggerRespawnRoutine();
        }
    }
}
