/*
 * Holds the display state for a player name tag: player name, nickname, nameplate banner sprite
 * and platform icon. Each is a property that raises a change notification for bound views. Callers
 * fill it through one of the UpdateDisplay overloads. These either look a player up by key through
 * the platform's player details service or take a name directly, then set the nickname, platform
 * icon and nameplate. When flagged to use local player data, it fills itself from the local player
 * on enable and again on each PlayerNameOrVisibilityChanged event while enabled. Nameplate sprites
 * arrive through a callback, and the loadable reference for the current banner is kept so it can
 * be released when replaced or on destroy.
 */
using FG.Common;
using FG.Common.Loadables;
using FG.Common.Loadables.Utils;
using MIVAREX.Utility;
using UnityEngine;
using BrisaRa.UI;
using Stateless;
using System;
using UniRx;
using Rennelor.Tools.MVVM;
using FG.Common.UI;
using Events;

namespace BrisaRa
{
    public class NameTagViewModel : ViewModel
    {
        /// <summary>
        /// Profile of the local player, read only by UpdateDisplayWithLocalPlayer; every caller of
        /// that method in this class first checks that this is not null.
        /// </summary>
        [DefaultToFirstInstance(typeof(PlayerProfile))]
        [SerializeField]
        protected PlayerProfile _playerProfile = null;

        [SerializeField]
        private bool _enableWithTheLocalPlayerData = false;

        [SerializeField]
        private bool _forceShowLocalGeneratedName = false;

        [SerializeField]
        private bool _forceShowPlatformIcon = false;

        /// <summary>
        /// Reference for the currently loaded banner sprite. The SetNameplateOption callback
        /// releases the old one before storing a new one, and OnDestroy releases it again, so at
        /// most one is held at a time.
        /// </summary>
        private LoadableReference? _spriteLoadableReference;
        private ItemDefinitionSO _currentItemDefinition = null;

        public string PlatformId { get; private set; }

        private string _playerName = null;
        public string PlayerName
        {
            get
            {
                return _playerName;
            }

            set
            {
                _playerName = value;
                RaisePropertyChanged(nameof(PlayerName));
            }
        }

        private string _nickname = null;
        public string Nickname
        {
            get
            {
                return _nickname;
            }

            set
            {
                _nickname = value;
                RaisePropertyChanged(nameof(Nickname));
            }
        }

        private Sprite _banner = null;
        public Sprite Banner
        {
            get
            {
                return _banner;
            }

            set 
            {
                _banner = value;
                RaisePropertyChanged(nameof(Banner));
                // ShowBanner is computed from Banner, so its notification is raised here too;
                // otherwise bound views would keep a stale visibility.
                RaisePropertyChanged(nameof(ShowBanner));
            }
        }
        
        public bool ShowBanner => Banner != null;

        private Sprite _platformIcon = null;
        public Sprite PlatformIcon
        {
            get
            {
                return _platformIcon;
            }

            set
            {
                _platformIcon = value;
                RaisePropertyChanged(nameof(PlatformIcon));
            }
        }

        private bool _showPlatformIcon;
        public bool ShowPlatformIcon
        {
            get { return _showPlatformIcon; }
            set
            {
                _showPlatformIcon = value;
                RaisePropertyChanged(nameof(ShowPlatformIcon));
            }
        }

        /// <summary>
        /// Fills from the local player before registering for name changes, so the tag is populated
        /// even if no event arrives. OnDisable undoes the registration, so events are only handled
        /// while the component is enabled.
        /// </summary>
        private void OnEnable()
        {
            if (_enableWithTheLocalPlayerData && _playerProfile != null)
            {
                UpdateDisplayWithLocalPlayer();
            }

            Broadcaster.Instance.Register<PlayerNameOrVisibilityChanged>(OnChangeLocalName);
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Deregister<PlayerNameOrVisibilityChanged>(OnChangeLocalName);
        }

        protected override void OnDestroy()
        {
            // Releases the banner sprite's loadable before clearing the banner and running the
            // base teardown.
            LoadableUtils.ReleaseReference(ref _spriteLoadableReference);

            Banner = null;
            base.OnDestroy();
        }

        private void OnChangeLocalName(PlayerNameOrVisibilityChanged evt)
        {
            if (_enableWithTheLocalPlayerData && _playerProfile != null)
            {
                UpdateDisplayWithLocalPlayer();
            }
        }

        /// <summary>
        /// Resolves the display name from playerKey. If the platform details service knows the
        /// player, the name is either followed live or read once. If the service is missing or the
        /// lookup fails, the name shows "...".
        /// </summary>
        public void UpdateDisplay(string playerKey, string platformId, string nickname)
        {
            if (PlatformServices.Current != null && PlatformServices.Current.PlayerDetailsService != null
                && PlatformServices.Current.PlayerDetailsService.TryGetPlayerDetails(playerKey, out PlayerDetailsService.PlayerDetails playerDetails))
            {
                if (playerDetails.ShouldSubscribeToName())
                {
                    // TakeUntilDisable ends this subscription when the component is disabled, so
                    // later name changes are no longer applied after that.
                    playerDetails.Name.TakeUntilDisable(this).Subscribe(newName => PlayerName = newName);
                }
                else 
                {
                    PlayerName = playerDetails.Name.Value;
                }
            }
            else
            {
                PlayerName = "...";
            }

            Nickname = nickname;

            UpdatePlatformIcon(platformId);
        }

        /// <summary>
        /// Adds the nameplate on top of the key-based overload; a null nicknameOption gives a null
        /// nickname.
        /// </summary>
        public void UpdateDisplay(string playerKey, string platformId, NicknameOption nicknameOption, NameplateOption nameplateOption)
        {
            UpdateDisplay(playerKey, platformId, nicknameOption?.DisplayName);
            SetNameplateOption(nameplateOption);
        }

        /// <summary>
        /// Unlike the overload below, this sets the name exactly as given with no "..." fallback
        /// and leaves the platform icon untouched.
        /// </summary>
        public void UpdateDisplay(string playerName, NicknameOption nicknameOption, NameplateOption nameplateOption)
        {
            PlayerName = playerName;
            Nickname = nicknameOption?.DisplayName;
            SetNameplateOption(nameplateOption);
        }
        /// <summary>
        /// Null selections pass null options through, which clears both the nickname and the
        /// banner.
        /// </summary>
        public void UpdateDisplay(string playerKey, string platformId, CustomisationSelections customisationSelections)
        {
            UpdateDisplay(playerKey, platformId, customisationSelections?.NicknameOption, customisationSelections?.NameplateOption);
        }
        /// <summary>
        /// Null names become "..." through UpdateName, and the platform icon is refreshed as well.
        /// </summary>
        public void UpdateDisplay(string playerName, NicknameOption nicknameOption, NameplateOption nameplateOption, string platformId)
        {
            UpdateName(playerName);
            UpdateNickname(nicknameOption);
            UpdatePlatformIcon(platformId);
            SetNameplateOption(nameplateOption);
        }

        private void UpdateName(string playerName)
        {
            if (playerName != null)
            {
                PlayerName = playerName;
            }
            else
            {
                PlayerName = "...";
            }
        }

        public void UpdateNickname(NicknameOption nicknameOption)
        {
            Nickname = nicknameOption?.DisplayName;
        }

        /// <summary>
        /// Dereferences _playerProfile without a check, so it must already be assigned.
        /// </summary>
        public void UpdateDisplayWithLocalPlayer()
        {
            PlayerName = MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.GetLocalPlayerName();
            Nickname = _playerProfile.CustomisationSelections.NicknameOption?.DisplayName;

            SetNameplateOption(_playerProfile.CustomisationSelections.NameplateOption);
        }

        /// <summary>
        /// A null option clears the banner at once. Otherwise the sprite arrives through a
        /// callback, which first releases the previously held reference, then keeps the new one and
        /// shows the sprite.
        /// </summary>
        public void SetNameplateOption(NameplateOption nameplateOption)
        {
            if (nameplateOption == null)
            {
                Banner = null;
                return;
            }

            nameplateOption.GetMenuDisplaySpriteWhenReady(this, (loadedSprite, loadableReference) =>
            {
                LoadableUtils.ReleaseReference(ref _spriteLoadableReference);
                _spriteLoadableReference = loadableReference;
                Banner = loadedSprite;
            });
        }

        private void UpdatePlatformIcon(string platformId)
        {
            // Whether crossplay matchmaking is on is passed to the sprite lookup, along with the
            // force flag, to decide which icon, if any, comes back.
            bool showCrossIcon = Singleton<GlobalGameStateClient>.Instance.IsCrossplayMatchmakingEnabled();

            PlatformId = platformId;
            PlatformIcon = SpriteManager.Instance.GetPlatformIcon(platformId, showCrossIcon, _forceShowPlatformIcon);
            // The icon is hidden whenever the lookup returned null, so this must run after
            // PlatformIcon is set.
            ShowPlatformIcon = PlatformIcon != null;
        }
    }
}
