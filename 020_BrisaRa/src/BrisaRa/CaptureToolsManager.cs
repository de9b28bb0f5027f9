/*
 * Controls whether capture tools are usable and keeps their input maps and free-camera state in
 * step. Usability follows only the debug toggle event, and both that event and profile changes
 * re-apply it to the input maps. The camera director arrives with the client overlay initialise
 * event. After that, round start makes the capture free camera available and round end withdraws
 * it. Handlers are registered in Awake and released in OnDestroy.
 */
using Events;
using FallGuys.Player.Protocol.Client.Profile;
using FG.Common;
using BrisaRa.CatapultServices;
using FGDebug;
using MIVAREX.Utility;
using BrisaRa.UI;
using UnityEngine;

namespace BrisaRa
{
	public class CaptureToolsManager : Singleton<CaptureToolsManager>
	{
		public struct CaptureToolsToggleUIEvent : IEvent
		{
			public bool visible;
		}

		private bool? _profileCaptureTag;

		private bool _debugModeEnabled;

		private EventSystem.Handle? _freeCamPreferredChangedHandle;

		private EventSystem.Handle? _playerProfileChangedHandle;

		private EventSystem.Handle? _roundStartedHandle;

		private EventSystem.Handle? _roundOverHandle;

		private EventSystem.Handle? _debugCaptureTools;

		private CameraDirector _clientCameraDirector;

		public bool CanUseCaptureTools => _debugModeEnabled;

		public bool IsCaptureToolsToggleMenuBackgroundEnabled { get; set; }

		/// <summary>
		/// Reads the profile's tag list. With no service or no profile it returns false and leaves
		/// the cached tag as it was.
		/// </summary>
		private bool FetchProfileCaptureTag()
		{
			ProfileDto profile = CatapultServices.CatapultServices.Instance.PlayerProfileService?.Profile;
			if (profile != null)
			{
				_profileCaptureTag = profile.HasTag("Video Capturer");
				return _profileCaptureTag.Value;
			}
			return false;
		}

		private void Awake()
		{
			_debugCaptureTools = Broadcaster.Instance.Register<GlobalDebug.ToggleCaptureToolsUsableEvent>(HandleDebugMode);
			_playerProfileChangedHandle = Broadcaster.Instance.Register<OnPlayerProfileChangedEvent>(OnPlayerProfileChanged);
			_roundStartedHandle = Broadcaster.Instance.Register<IntroCountdownEndedEvent>(OnRoundBegin);
			_roundOverHandle = Broadcaster.Instance.Register<GlobalGameStateClient.OnRoundOver>(OnRoundOver);
			Broadcaster.Instance.Register<InitialiseClientOverlayEvent>(Initialise);
		}

		private void Initialise(InitialiseClientOverlayEvent evt)
		{
			// Until this runs, the round handlers find no director and do nothing.
			_clientCameraDirector = evt.ClientGameManager.CameraDirector;
		}

		private void HandleDebugMode(GlobalDebug.ToggleCaptureToolsUsableEvent evt)
		{
			_debugModeEnabled = evt.usable;
			Debug.Log("Debug Capture Tools Usable is now: " + (_debugModeEnabled ? "Enabled" : "Disabled"));
			HandleCaptureToolsRewiredMap();
		}

		private void OnRoundBegin(IntroCountdownEndedEvent evt)
		{
			// Round start opens the free camera and, if the player already prefers it, switches
			// straight to the capture spectator camera.
			if (!(_clientCameraDirector == null))
			{
				_clientCameraDirector.CaptureToolsFreeCamAvailable = true;
				if (_clientCameraDirector.CaptureToolsFreeCamPreferred)
				{
					_clientCameraDirector.SetCaptureToolsSpectatorCamera();
				}
			}
		}

		private void OnRoundOver(GlobalGameStateClient.OnRoundOver evt)
		{
			// Like OnRoundBegin, this checks _clientCameraDirector for null.
			if (_clientCameraDirector == null)
			{
				return;
			}
			_clientCameraDirector.CaptureToolsFreeCamAvailable = false;
			// If the free spectator camera is in use when the round ends,
			// SetCaptureToolsSpectatorCamera is called once free cam has been marked unavailable.
			if (_clientCameraDirector.IsUsingFreeSpectatorCam)
			{
				_clientCameraDirector.SetCaptureToolsSpectatorCamera();
			}
		}

		private void OnPlayerProfileChanged(OnPlayerProfileChangedEvent evt)
		{
			HandleCaptureToolsRewiredMap();
		}

		/// <summary>
		/// Profile changes reuse this path, so they re-assert whatever the debug flag currently
		/// allows rather than reading anything from the profile.
		/// </summary>
		private void HandleCaptureToolsRewiredMap()
		{
			if (CanUseCaptureTools)
			{
				EnableCaptureToolsInput();
			}
			else
			{
				DisableCaptureToolsInput();
			}
		}

		private void EnableCaptureToolsInput()
		{
			// Checks first so that an already enabled map is not enabled a second time.
			if (!MIVAREX.Utility.Singleton<RewiredManager>.Instance.IsMapEnabled(21, 0, true))
			{
				MIVAREX.Utility.Singleton<RewiredManager>.Instance.EnablePermanentMap(21, 0);
			}
		}

		private void DisableCaptureToolsInput()
		{
			// Map 21 is enabled as a permanent map, so it is turned off through the permanent
			// call. Map 31 is switched off with the plain DisableMap.
			if (MIVAREX.Utility.Singleton<RewiredManager>.Instance.IsMapEnabled(21, 0, true))
			{
				MIVAREX.Utility.Singleton<RewiredManager>.Instance.DisablePermanentMap(21, 0);
			}
			if (MIVAREX.Utility.Singleton<RewiredManager>.Instance.IsMapEnabled(31, 0, true))
			{
				MIVAREX.Utility.Singleton<RewiredManager>.Instance.DisableMap(31, 0);
			}
		}

		protected override void OnDestroy()
		{
			// Base teardown runs first, then each stored handle is released.
			base.OnDestroy();
			Broadcaster.Instance.Deregister(_debugCaptureTools);
			Broadcaster.Instance.Deregister(_playerProfileChangedHandle);
			Broadcaster.Instance.Deregister(_freeCamPreferredChangedHandle);
			Broadcaster.Instance.Deregister(_roundStartedHandle);
			Broadcaster.Instance.Deregister(_roundOverHandle);
		}
	}
}
