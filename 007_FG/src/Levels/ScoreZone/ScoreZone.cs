/*
 * Base for zones that award points, built on a behaviour that registers methods by name and
 * invokes them on every peer. The manager calls Init, then Begin and End, which enable or disable
 * the component locally and broadcast the begin or end network action that subclasses extend.
 * Zones start disabled, trigger volumes among the children are bound to the zone in Init, and
 * visibility changes go through a network call that sets the object active on each peer.
 */
using System;
using FG.Common;
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Levels.ScoreZone
{
	public abstract class ScoreZone : RMIBehaviour
	{
		/// <summary>
		/// Static, so all zones share one manager and the last Init sets it.
		/// </summary>
		protected static ScoreZoneManager _manager;
		protected IScoreZoneTrigger[] _triggerVolumes;
		protected Action<ScoreZone> _onZoneEnd;
		private int _zoneBeginNeworkActionIdx;
		private int _zoneEndNeworkActionIdx;
        private int _zoneVisibilityNetworkActionIdx;

		private void InitTriggerVolumes()
		{
			// Includes nested children; each trigger is told which zone it reports to.
			_triggerVolumes = GetComponentsInChildren<IScoreZoneTrigger>();
			foreach (var v in _triggerVolumes)
				v.Init(this);
		}

		protected override void RegisterRemoteMethods()
		{
			_zoneBeginNeworkActionIdx = RegisterRemoteMethod("ZoneBeginNetworkAction", typeof(Action));
            _zoneEndNeworkActionIdx = RegisterRemoteMethod("ZoneEndNetworkAction", typeof(Action));
            _zoneVisibilityNetworkActionIdx = RegisterRemoteMethod("ToggleVisibilityNetworkAction", typeof(Action<bool>));
        }

		public virtual void Init(ScoreZoneManager manager, Action<ScoreZone> onZoneEnd)
		{
			_manager = manager;
			_onZoneEnd = onZoneEnd;
			InitTriggerVolumes();
		}

		protected virtual void Start()
		{
			// Disabled so Update does not run before Begin.
			enabled = false;
		}

        public void ToggleVisibility(bool visible)
        {
            InvokeMethodEverywhere(_zoneVisibilityNetworkActionIdx, visible);
        }

        private void ToggleVisibilityNetworkAction(bool visible)
        {
            gameObject.SetActive(visible);
        }

		public virtual void Begin()
		{
            // Begin needs the remote methods registered; an inactive zone may never have set them
            // up.
            GDbg.assert((bool)IsSetup, $"This ScoreZone is trying to startup but its RMIs aren't ready. One possible cause is that it never activated in the hierarchy. Creating an inactive score zone, or one with inactive parents, in the scene will produce undefined or broken behaviour.", this.gameObject);

            enabled = true;
			GDbg.DebugLog("[ScoreZone] Server calling Begin for zone " + name);
			InvokeMethodEverywhere(_zoneBeginNeworkActionIdx);
		}

		public virtual void End()
		{
            enabled = false;
			GDbg.DebugLog("[ScoreZone] Server calling End for zone " + name);
			InvokeMethodEverywhere(_zoneEndNeworkActionIdx);
		}

		protected virtual void ZoneBeginNetworkAction()
		{
			GDbg.DebugLog("[ScoreZone] Activating zone: " + name);
		}

		protected virtual void ZoneEndNetworkAction()
		{
			GDbg.DebugLog("[ScoreZone] Deactivating zone: " + name);
		}
	}
}
