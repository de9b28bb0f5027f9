/*
 * Edits debug server settings stored on the player profile: display name, server address, port,
 * matchmaking entry code and matchmaking environment profile. OnEnable copies the profile values
 * into bindable strings. It then finds the CMS settings environment whose client name matches the
 * current matchmaking environment and works out which profiles can be cycled.
 * ChangeEnvironmentProfile steps through those profiles with wraparound. Confirm writes everything
 * back, saves and closes. The environment, index and profile name are static, so they persist
 * across instances and across openings of the screen.
 */
using System;
using System.Collections.Generic;
using Events;
using FG.Common.CMS;
using FG.Common.UI;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
	public class ServerSettingsViewModel : OptionsViewModel
	{
		[SerializeField]
		[DefaultToFirstInstance(typeof(PlayerProfile))]
		private PlayerProfile _playerProfile;
		[SerializeField]
		private DebugServerSettingsInputHandler _screenInputHandler;
		/// <summary>
		/// Cached across openings. It is searched for again only when it is null or when its client
		/// name no longer matches the current matchmaking environment.
		/// </summary>
		private static SettingsEnvironment _settingsEnvironment = null;
		/// <summary>
		/// Highest selectable index. It is 0 when nothing is configured, -1 when a single fixed
		/// profile is set, and otherwise the list length minus one.
		/// </summary>
		private static int _environmentProfileIndexMax = 0;
		private static int _environmentProfileIndex = 0;
		private static string _environmentProfile = EnvProfileNull;
		private SettingsMatchmakingMultiplayProfiles _currentProfile;
		public string PlayerDisplayName { get; set; }
		public string IPAddress { get; set; }
		public string PortString { get; set; }
		public string MatchMakingString { get; set; }

		private int EnvironmentProfileIndex
		{
			get
			{
				return _environmentProfileIndex;
			}
			// Wraps around instead of clamping. With three profiles the max is 2, so setting 3
			// gives 0 and setting -1 gives 2.
			set
			{
				if (value < 0)
				{
					_environmentProfileIndex = _environmentProfileIndexMax;
				}
				else if (value > _environmentProfileIndexMax)
				{
					_environmentProfileIndex = 0;
				}
				else
				{
					_environmentProfileIndex = value;
				}
			}
		}

		public string EnvironmentProfile
		{
			get
			{
				return _environmentProfile;
			}
			set
			{
				_environmentProfile = value;
				RaisePropertyChanged("EnvironmentProfile", value);
			}
		}

		private const string EnvProfileNull = "Default";
		private const string MTServer = "mtserver";
		private const string MTServerIP = "192.168.18.244";

		public void OnEnable()
		{
			PlayerDisplayName = _playerProfile.PlatformAccountName;
			IPAddress = _playerProfile.serverSettings.ServerAddress;
			PortString = _playerProfile.serverSettings.ServerPort.ToString();
			MatchMakingString = _playerProfile.serverSettings.MatchmakingEntryCode;

			// Without CMS environment data, the static profile state left from an earlier opening
			// is kept unchanged.
			if (CMSLoader.Instance.CMSData?.SettingsEnvironment != null)
			{
				if (_settingsEnvironment == null || !_settingsEnvironment.ClientEnvironmentName.Equals(Singleton<GlobalGameStateClient>.Instance.MatchmakingEnv.ToString()))
				{
					foreach (SettingsEnvironment item in CMSLoader.Instance.CMSData.SettingsEnvironment.Values)
					{
						if (item.ClientEnvironmentName.Equals(Singleton<GlobalGameStateClient>.Instance.MatchmakingEnv.ToString()))
						{
							_settingsEnvironment = item;
							break;
						}
					}
				}

				// Resets to "Default" with nothing to cycle. This state remains if no environment
				// or config matched.
				_environmentProfileIndexMax = 0;
				EnvironmentProfile = EnvProfileNull;
				if (_settingsEnvironment != null && _settingsEnvironment.Config != null)
				{
					if (_settingsEnvironment.Config.Profile != null)
					{
						// -1 marks a single fixed profile. ChangeEnvironmentProfile then does
						// nothing and Confirm skips writing the profile, so its id is stored here
						// instead.
						_environmentProfileIndexMax = -1;
						EnvironmentProfile = _settingsEnvironment.Config.Profile.ProfileName;
						_playerProfile.serverSettings.MatchmakingEnvironmentProfile = _settingsEnvironment.Config.Profile.ProfileId;
					}
					else
					{
						if (_settingsEnvironment.Config.Profiles != null && _settingsEnvironment.Config.Profiles.Length > 0)
						{
							_environmentProfileIndexMax = _settingsEnvironment.Config.Profiles.Length - 1;
							// Starts at the first listed profile, then switches to the one whose
							// id matches the saved profile id, if there is one.
							EnvironmentProfileIndex = 0;
							EnvironmentProfile = _settingsEnvironment.Config.Profiles[0].ProfileName;

							for (int index = 0; index < _settingsEnvironment.Config.Profiles.Length; index++)
							{
								if (_settingsEnvironment.Config.Profiles[index].ProfileId == _playerProfile.serverSettings.MatchmakingEnvironmentProfile)
								{
									EnvironmentProfile = _settingsEnvironment.Config.Profiles[index].ProfileName;
									EnvironmentProfileIndex = index;
									break;
								}
							}
						}
					}
				}
			}

			// The four strings above are plain auto-properties with no notification, so this call
			// is what refreshes their bindings.
			RaiseAllPropertiesChanged();
			CameraTransitionSwitchableView.isDisplayingModal = true;
		}

		public void ChangeEnvironmentProfile(bool right)
		{
			// Covers both the -1 single-profile case and a list with only one entry, since neither
			// has anything to cycle through.
			if (_environmentProfileIndexMax <= 0)
				return;

			if (right)
			{
				EnvironmentProfileIndex++;
			}
			else
			{
				EnvironmentProfileIndex--;
			}

			// Falls back to "Default" when the environment or its config is missing.
			EnvironmentProfile = _settingsEnvironment?.Config?.Profiles[EnvironmentProfileIndex].ProfileName ?? EnvProfileNull;
		}

		public void Confirm()
		{
			AudioManager.PlayOneShot(AudioManager.EventMasterData.SettingsAccept, Vector3.zero);

			// An empty name stops the whole confirm, so nothing is saved or closed, although the
			// accept sound has already played.
			if (String.IsNullOrEmpty(PlayerDisplayName))
			{
				return;
			}

			_playerProfile.DebugOverridePlatformAccountName(PlayerDisplayName);

			//Make sure it's all small, and handle the custom name.
			if (IPAddress.ToLower().Equals(MTServer))
			{
				IPAddress = MTServerIP;
				//Changed after the RaiseProperties call, so need to force it to update.
				RaisePropertyChanged("IPAddress", IPAddress);
			}

			// The address is trimmed only when stored. The name comparison above runs on the
			// untrimmed text.
			_playerProfile.serverSettings.ServerAddress = IPAddress.Trim();

			int port;
			// A port that does not parse leaves the saved port unchanged, while the other fields
			// are still saved.
			if (Int32.TryParse(PortString, out port))
			{
				_playerProfile.serverSettings.ServerPort = port;
			}

			_playerProfile.serverSettings.MatchmakingEntryCode = MatchMakingString;

			// Only written when there is a profile list to pick from; a single fixed profile
			// was already stored in OnEnable.
			if (_settingsEnvironment?.Config?.Profiles != null && _settingsEnvironment.Config.Profiles.Length > 0 && _environmentProfileIndexMax >= 0)
			{
				_playerProfile.serverSettings.MatchmakingEnvironmentProfile = _settingsEnvironment.Config.Profiles[EnvironmentProfileIndex].ProfileId;
			}

			// Saves first, then closes through OnExit, which also clears the modal camera flag set
			// in OnEnable.
			_playerProfile.serverSettings.SaveDebugSettings();
			OnExit();
		}

		public override void OnGainFocus()
		{
			base.OnGainFocus();

			// While the screen has focus, both back prompts exit without saving.
			Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action>()
			{
				{ NavPrompt.Back, OnExit },
				{ NavPrompt.TouchBack, OnExit },
			}));
		}

		public override void OnLoseFocus()
		{
			base.OnLoseFocus();

			// Raises a prompt event with no actions, replacing the back prompts set on gaining
			// focus.
			Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
		}

		public void OnExit()
		{
			CameraTransitionSwitchableView.isDisplayingModal = false;
			Close();
		}
	}
}
