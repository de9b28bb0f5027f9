/*
 * Exposes the local player's user name and selected nickname as bindable properties for a
 * nameplate option. Awake resolves the name from the platform player details service, falling back
 * to the game state's local player name, and registers broadcaster handlers for nickname selection
 * and for name or visibility changes. Start and those handlers refresh the nickname from the
 * profile. OnDestroy deregisters both handlers.
 */
using System;
using Events;
using FG.Common;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;

namespace BrisaRa.Customiser;

public class CustomiserNameplateOptionViewModel : NameplateOptionViewModel
{
	[DefaultToFirstInstance(typeof(PlayerProfile))]
	[SerializeField]
	private PlayerProfile _playerProfile;

	private EventSystem.Handle? _nicknameOptionSelectedHandle;

	private EventSystem.Handle? _playerNameOrVisibilityChangedHandle;

	private string _nickname;

	private string _userName;

	public string UserName
	{
		get
		{
			return _userName;
		}
		private set
		{
			_userName = value;
			RaisePropertyChanged("UserName");
		}
	}

	public string Nickname
	{
		get
		{
			return _nickname;
		}
		private set
		{
			_nickname = value;
			RaisePropertyChangedDeferred("Nickname");
		}
	}

	private void Awake()
	{
		SetupUsername();
		_nicknameOptionSelectedHandle = Broadcaster.Instance.Register<OnNicknameOptionSelected>(OnNicknameChanged);
		_playerNameOrVisibilityChangedHandle = Broadcaster.Instance.Register<PlayerNameOrVisibilityChanged>(OnPlayerNameOrVisibilityChanged);
	}

	private void SetupUsername()
	{
		if ((bool)PlatformServices.Current && PlatformServices.Current.PlayerDetailsService != null && PlatformServices.Current.PlayerDetailsService.TryGetPlayerDetails(GlobalGameStateClient.Instance.GetLocalPlayerKey(), out var details, true))
		{
			if (details.ShouldSubscribeToName())
			{
				// The subscription ends when this component is disabled, through TakeUntilDisable.
				// Until then each new name is pushed into UserName.
				details.Name.TakeUntilDisable(this).Subscribe(delegate(string newName)
				{
					UserName = newName;
				});
			}
			else
			{
				UserName = details.Name.Value;
			}
		}
		else
		{
			UserName = GlobalGameStateClient.Instance.GetLocalPlayerName();
		}
	}

	private void Start()
	{
		RefreshUserInfo();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Broadcaster.Instance.Deregister(_nicknameOptionSelectedHandle);
		Broadcaster.Instance.Deregister(_playerNameOrVisibilityChangedHandle);
	}

	protected void RefreshUserInfo()
	{
		// The null-conditional chain makes Nickname null when there are no selections or no
		// nickname option.
		Nickname = _playerProfile.CustomisationSelections?.NicknameOption?.DisplayName;
		// Re-announces UserName without changing it, so bound views read it again after a name or
		// visibility change.
		RaisePropertyChangedDeferred("UserName");
	}

	private void OnNicknameChanged(OnNicknameOptionSelected evt)
	{
		Nickname = evt.NicknameOption.DisplayName;
	}

	private void OnPlayerNameOrVisibilityChanged(PlayerNameOrVisibilityChanged evt)
	{
		RefreshUserInfo();
	}
}
