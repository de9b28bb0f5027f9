using System.Collections.Generic;
using Events;
using FG.Common;
using FG.Common.CMS;
using static BrisaRa.FallFeed.FallFeedManager;

namespace BrisaRa.FallFeed {
	/// <summary>
	/// Handles posting FallFeed event messages to the lobby or in-game fall feed
	/// </summary>
	public class FallFeedTagHandler : FallFeedHandlerBase {
		public enum TagGameMode {
			Tail = 0,
			Jinx = 1,
		}
		
		/// <summary>
		/// Starts as Tail; only a PlayerTail or PlayerJinx hook in the fall feed data changes it.
		/// </summary>
		private TagGameMode _tagGameMode = TagGameMode.Tail;

		/// <summary>
		/// Filled from the spawn event even before the feed is enabled, so players jinxed before
		/// the game starts can be announced later.
		/// </summary>
		private readonly List<MIVAREXNetID> _taggedPlayersOnSpawn = new List<MIVAREXNetID>();

		private EventSystem.Handle? _playerSpawnHandle;

		private void Awake() {
			// Registered in Awake, before any feed data arrives, so spawns that happen before
			// EnableFallFeedIfNeeded are still recorded.
			_playerSpawnHandle = Broadcaster.Instance.Register<OnPlayerSpawnedWithAccessoryEnabled>(HandlePlayerSpawnedWithAccessory);
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			
			Broadcaster.Instance.Deregister(_playerSpawnHandle);
		}

		public override void EnableFallFeedIfNeeded(global::FG.Common.CMS.FallFeed fallFeedData) {
			// The first Tail or Jinx hook wins; later hooks are ignored because of the break.
			foreach (FallFeedHook fallFeedHook in fallFeedData.Hooks) {
				if (fallFeedHook.HookType == FallFeedHook.Hook.special_tail_tag) {
					_isFallFeedEnabled = true;
					_tagGameMode = TagGameMode.Tail;
					
					SubscribeToEvents();
					break;
				}
				
				if (fallFeedHook.HookType == FallFeedHook.Hook.special_jinx) {
					_isFallFeedEnabled = true;
					_tagGameMode = TagGameMode.Jinx;
					
					SubscribeToEvents();
					break;
				}
			}

			// Stored spawns are only announced in Jinx mode; in every other case they are dropped
			// so the list does not keep growing.
			if (_isFallFeedEnabled && _tagGameMode == TagGameMode.Jinx) {
				FlushSpawnMessages();
			} else {
				_taggedPlayersOnSpawn.Clear();
			}
		}

		protected override void SubscribeToEvents() {
			CGMDespatcher.m_onGameServerTagPlayer += OnGameServerTagPlayer;
		}

		protected override void UnsubscribeFromEvents() {
			CGMDespatcher.m_onGameServerTagPlayer -= OnGameServerTagPlayer;
		}

		/// <summary>
		///     Store tagged player netID as soon as their accessory is enabled, so that we can show it in the fall feed as soon as
		///     the game gets started, which will be a few frames after the spawn.
		///     If we didn't store it then we'd have to show messages on tagged players' spawn, which might get hidden if the game
		///     starts very quickly.
		/// </summary>
		private void HandlePlayerSpawnedWithAccessory(OnPlayerSpawnedWithAccessoryEnabled evt) {
			_taggedPlayersOnSpawn.Add(evt.PlayerNetId);
		}
		
		/// <summary>
		///     Shows a jinxed message for players tagged before the game started
		/// </summary>
		private void FlushSpawnMessages() {
			foreach (MIVAREXNetID playerNetId in _taggedPlayersOnSpawn) {
				// A net ID with no player key is skipped without a message, but is still removed
				// by the Clear below.
				string playerKey = GetPlayerKeyFromNetId(playerNetId);

				if (!string.IsNullOrEmpty(playerKey)) {
					// Name format index 0 is the same one used for the tagging player in a tag
					// message.
					string playerName = GetFormatForPlayerNameFromNetId(playerNetId, 0);
					
					string iconString = GetFormattedEventIcon(GetSpriteName());
					
					string fullMessage = $"{playerName} {iconString}";
					
					FallFeedMessageData messageData = new FallFeedMessageData {
						PlayerKeys = new [] { playerKey },
						Message = fullMessage
					};

					Broadcaster.Instance.Broadcast(new FallFeedMessageEvent(messageData, FallFeedAudio.None));
				}
			}
			
			_taggedPlayersOnSpawn.Clear();
		}
		
		/// <summary>
		///     Callback for when the tag event gets triggered
		/// </summary>
		private void OnGameServerTagPlayer(GameMessageServerTagPlayer msg) {
			string taggingPlayerKey = GetPlayerKeyFromNetId(msg.TaggingNetObjectId);
			string taggedPlayerKey = GetPlayerKeyFromNetId(msg.TaggedNetObjectId);
			
			// Both players must resolve to a key; if either is missing, no message is posted at
			// all.
			if (!string.IsNullOrEmpty(taggingPlayerKey) && !string.IsNullOrEmpty(taggedPlayerKey)) {
				string taggingPlayerName = GetFormatForPlayerNameFromNetId(msg.TaggingNetObjectId, 0);
				string taggedPlayerName = GetFormatForPlayerNameFromNetId(msg.TaggedNetObjectId, 1);
				
				string iconString = GetFormattedEventIcon(GetSpriteName());
				
				// Example: "A [icon] B", where A did the tagging and B was tagged.
				string fullMessage = $"{taggingPlayerName} {iconString} {taggedPlayerName}";
				
				FallFeedMessageData messageData = new FallFeedMessageData {
					PlayerKeys = new [] { taggingPlayerKey, taggedPlayerKey },
					Message = fullMessage
				};

				Broadcaster.Instance.Broadcast(new FallFeedMessageEvent(messageData, FallFeedAudio.None));
			}
		}

		private string GetSpriteName() {
			// Tail mode picks the solo or team icon from the current game state; Jinx always uses
			// the infected icon.
			return (_tagGameMode == TagGameMode.Tail)
				? MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.GameStateView.IsSoloGameMode() ? _fallFeedData.tailStolenIcon : _fallFeedData.tailStolenTeamIcon
				: _fallFeedData.infectedIcon;
		}
	}	
}
