/*
 * Tracks a party's local player and remote members and keeps them in sync through the party
 * platform service's key/value data. The local client writes its own game state, ids, loadout and
 * emotes as member data under fixed keys. UpdateRemotePlayerFromData reads the same keys back to
 * rebuild each remote PartyMember. The leader's show selection and native party info are stored as
 * party-wide data. Display names arrive asynchronously through a callback registered with the name
 * manager in the constructor and removed in Dispose. A remote member must be added with
 * CheckToAddRemotePlayer before UpdateRemotePlayerFromData will return it rather than null.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.CMS;
using static FG.Common.PartyService;
using BrisaRa.CatapultServices;
using MIVAREX.Utility;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Assertions;

namespace BrisaRa
{
    public class PartyDetails : IDisposable
    {
        /// <summary>
        /// Shape of the name-status callback; UpdateMemberNameStatus has exactly this signature and
        /// is the method handed to the name manager.
        /// </summary>
        public delegate void SetMemberNameDelegate(IPartyMember member, PartyDisplayNameStatus status, string name = null);

        /// <summary>
        /// Raised only when a member's name status becomes Valid with a non-blank name, after
        /// PlayerDetailsService has been updated.
        /// </summary>
        public event Action<IPartyMember> OnMemberNameUpdated;

        /// <summary>
        /// Rebuilt by ReadSelectedShowsFromPartyData; its order follows
        /// ShowsManager.SelectedShowDef, not the order of the indexes in the party data.
        /// </summary>
        public List<ShowData> SelectedShows { get; } = new List<ShowData>(4);
        /// <summary>
        /// Created once in the constructor and never replaced; its members are mutated by casting
        /// to PartyMember.
        /// </summary>
        public IPartyMember LocalPlayer { get; } = null;
        /// <summary>
        /// Holds only remote members, keyed by their member id; the local player is kept apart,
        /// which is why the counting methods add one for LocalPlayer.
        /// </summary>
        public Dictionary<CrossPlatformMemberID, IPartyMember> RemoteMembers = new Dictionary<CrossPlatformMemberID, IPartyMember>();

        private const string NullJsonString = "null"; // Used when checking PartyData for nativePartyInfo

        /// <summary>
        /// Source of the local loadout compared against _lastSentCustomisations.
        /// </summary>
        private readonly PlayerProfile _playerProfile = null;
        private readonly IPartyNameManager _nameManager = null;
        private readonly PartyPlatformServiceBase _partyPlatformService = null;

        /// <summary>
        /// Local cache of native party info per native party service id, filled by
        /// LeaderOnly_SetNativePartyInfo and MemberOnly_UpdateNativePartyInfoForLocalPlatform and
        /// read by TryGetNativePartyInfo.
        /// </summary>
        private Dictionary<string, NativePartyInfo?> _nativePartyInfoDict = new Dictionary<string, NativePartyInfo?>(4);
        /// <summary>
        /// Starts as null while GetShowSelection always returns a string, so the first leader check
        /// always sends, even when nothing is selected and the string is empty.
        /// </summary>
        private string _lastSentShowSelection = null;
        /// <summary>
        /// Snapshot of the last loadout sent; it starts as a default CustomisationSelections, so
        /// the first check sends every non-null slot whose item id differs from that default.
        /// </summary>
        private CustomisationSelections _lastSentCustomisations = new CustomisationSelections();

        public PartyDetails(string nativePartyServiceId, PartyPlatformServiceBase partyPlatformService, IPartyNameManager nameManager, PlayerProfile playerProfile)
        {
            _partyPlatformService = partyPlatformService;
            _playerProfile = playerProfile;
            _nameManager = nameManager;
            // Registers UpdateMemberNameStatus so name lookups started in
            // UpdateRemotePlayerFromData report back here; Dispose undoes this registration.
            _nameManager.SetUpdateNameCallback(UpdateMemberNameStatus);

            // The local player starts with a Valid name status and is never passed to the remote
            // name lookup path, which requires Unknown.
            LocalPlayer = new PartyMember()
            {
                IsLocal = true,
                Id = _partyPlatformService.GetLocalPlayerId(),
                NameKey = Singleton<GlobalGameStateClient>.Instance.GetLocalPlayerKey(),
                NameStatus = PartyDisplayNameStatus.Valid,
                PlatformId = ClientBuildDetails.Platform,
                NativePartyServiceId = nativePartyServiceId,
            };
        }

        /// <summary>
        /// Must be called once after construction; a second call only logs an error and publishes
        /// nothing.
        /// </summary>
        public void InitializeLocalPlayer(PartyService.MemberGameState gameState, CrossPlatformMemberID platformAccountId)
        {
            if (LocalPlayer.Initialized)
            {
                Debug.LogError("[PartyDetails] Player is already initialized");
            }
            else
            {
                var local = (PartyMember)LocalPlayer;
                local.MenuIndex = 0; // Hard coded to zero
                local.PlatformAccountId = platformAccountId;

                // Publishes GameState first when it differs from the current value; the
                // stateChanged result is not used here.
                SetLocalPlayerState(gameState, out bool stateChanged);

                // These member data keys are the ones UpdateRemotePlayerFromData reads on other
                // clients to fill in their copy of this player.
                _partyPlatformService.SetStringPartyMemberData("PlatformId", ClientBuildDetails.Platform);
                _partyPlatformService.SetStringPartyMemberData("PlatformAccountId", (string)platformAccountId);
                _partyPlatformService.SetStringPartyMemberData("NativePartyServiceId", LocalPlayer.NativePartyServiceId);

                var accountId = Singleton<GlobalGameStateClient>.Instance.GetLocalClientAccountID();
                local.AccountId = accountId;
                _partyPlatformService.SetStringPartyMemberData("AccountId", accountId);

                var networkId = Singleton<GlobalGameStateClient>.Instance.GetLocalClientNetworkID().ToString();
                local.NetworkId = networkId;
                _partyPlatformService.SetStringPartyMemberData("NetworkId", networkId);

                // Set last so a failure part way through leaves the player uninitialized and the
                // method can run again.
                local.Initialized = true;
            }
        }

        /// <summary>
        /// Returns null when the id is already present, so a null result means "already known", not
        /// failure.
        /// </summary>
        public IPartyMember CheckToAddRemotePlayer(CrossPlatformMemberID memberId)
        {
            if (RemoteMembers.ContainsKey(memberId))
            {
                return null;
            }
            else
            {
                var member = new PartyMember()
                {
                    Id = memberId,
                    NameKey = CreateNameKey(memberId),
                    MenuIndex = GetRemotePlayerMenuIndex()
                };
                RemoteMembers.Add(memberId, member); // Add the member to the dict before name look up (because it might be called immediately and need to know that the members is added.)
                return member;
            }
        }

        /// <summary>
        /// Returns the removed member so the caller can clean up after it; an unknown id logs an
        /// error and returns null.
        /// </summary>
        public IPartyMember CheckToRemoveRemotePlayer(CrossPlatformMemberID memberId)
        {
            if (!RemoteMembers.TryGetValue(memberId, out IPartyMember member))
            {
                Debug.LogError("[PartyDetails] Member id wasn't in the list");
                return null;
            }

            RemoteMembers.Remove(memberId);
            return member;
        }

        /// <summary>
        /// stateChanged is computed inside but is not the whole picture. You should check the result of PartyManager.IsInMenu to see if you need to enter / leave MP
        /// </summary>
        public void SetLocalPlayerState(PartyService.MemberGameState memberState, out bool stateChanged)
        {
            var localPlayer = (PartyMember)LocalPlayer;

            stateChanged = localPlayer.GameState != memberState;
            if (!stateChanged)
            {
                return;
            }

            localPlayer.PreviousGameState = localPlayer.GameState;
            localPlayer.GameState = memberState;
            _partyPlatformService.SetIntPartyMemberData("GameState", (int)memberState);
        }

        /// <summary>
        /// Sends the comma separated show indexes as party data only when the string differs from
        /// the last one sent, so repeated calls with an unchanged selection cost no writes.
        /// </summary>
        public void LeaderOnly_CheckToSendUpdatedShowSelection()
        {
            var data = GetShowSelection();
            if (_lastSentShowSelection == data)
            {
                return;
            }

            _partyPlatformService.SetStringPartyData("SelectedShowsList", data);
            _lastSentShowSelection = data;
        }

        public void CheckToSendUpdatedCustomisationSelections()
        {
            // Whole-loadout comparison first, so the common unchanged case skips all seven
            // per-slot checks.
            if (_playerProfile.CustomisationSelections.LoadoutSelectionEquals(_lastSentCustomisations))
            {
                return;
            }

            // Each slot is sent only if it changed, under the same keys that
            // ReadLoadoutItemFromPartyMemberData reads on other clients.
            CheckToSendUpdatedCustomisationSelection("Color", _playerProfile.CustomisationSelections.ColourOption, _lastSentCustomisations.ColourOption);
            CheckToSendUpdatedCustomisationSelection("Pattern", _playerProfile.CustomisationSelections.PatternOption, _lastSentCustomisations.PatternOption);
            CheckToSendUpdatedCustomisationSelection("TopCostume", _playerProfile.CustomisationSelections.CostumeTopOption, _lastSentCustomisations.CostumeTopOption);
            CheckToSendUpdatedCustomisationSelection("BottomCostume", _playerProfile.CustomisationSelections.CostumeBottomOption, _lastSentCustomisations.CostumeBottomOption);
            CheckToSendUpdatedCustomisationSelection("Faceplate", _playerProfile.CustomisationSelections.FaceplateOption, _lastSentCustomisations.FaceplateOption);
            CheckToSendUpdatedCustomisationSelection("Nickname", _playerProfile.CustomisationSelections.NicknameOption, _lastSentCustomisations.NicknameOption);
            CheckToSendUpdatedCustomisationSelection("Nameplate", _playerProfile.CustomisationSelections.NameplateOption, _lastSentCustomisations.NameplateOption);

            // The snapshot is taken only after sending, so the next call compares against what was
            // just published.
            _playerProfile.CustomisationSelections.CopyTo(_lastSentCustomisations);
        }

        private void CheckToSendUpdatedCustomisationSelection(string key, IItemDefinition itemDef, IItemDefinition prevItemDef)
        {
            // A null slot is skipped, which leaves whatever value was published earlier for that
            // key in the member data.
            if (itemDef == null)
            {
                // No need to set the data if the def is null
                return;
            }

            // A null previous item counts as changed, so a slot that had nothing before is always
            // sent once it has an item.
            if (prevItemDef != null && itemDef.ItemId == prevItemDef.ItemId)
            {
                // Selection has not changed
                return;
            }

            SetCustomisationPartyData(key, itemDef.ItemId);
        }

        public void SendEmote(EmotesOption emotesOption)
        {
            // Publishes an emote as two member data values: the CRC32 of the item id and the
            // server time in Unix seconds, which receivers read as PlayedEmoteId and
            // PlayedEmoteAtUnixTimestamp.
            long currentTimestamp = CatapultServices.CatapultServices.Instance.TimeService.GetCurrentServerTimeInUnixTimestamp();
            uint emoteId = Crc32.Calc(emotesOption.ItemId);

            // The uint hash is cast to int for storage; under default unchecked conversion, hashes
            // above int.MaxValue become negative ints.
            _partyPlatformService.SetIntPartyMemberData("EmoteId", (int)emoteId);
            // The timestamp is sent as a string because it is a long; UpdateRemotePlayerFromData
            // parses it back with long.TryParse.
            _partyPlatformService.SetStringPartyMemberData("EmoteTimestamp", currentTimestamp.ToString());
        }

        /// <summary>
        /// Returns null for ids not added through CheckToAddRemotePlayer. Otherwise it refreshes
        /// every synced field of that member from member data, starts a name lookup when possible,
        /// and marks the member initialized.
        /// </summary>
        public IPartyMember UpdateRemotePlayerFromData(CrossPlatformMemberID memberId)
        {
            if (RemoteMembers == null || !RemoteMembers.ContainsKey(memberId))
            {
                return null;
            }

            var member = (PartyMember)RemoteMembers[memberId];
            // A missing GameState reads as 0, cast to MemberGameState.
            var gameState = (PartyService.MemberGameState)_partyPlatformService.GetIntPartyMemberData(memberId, "GameState", 0);

            if (string.IsNullOrEmpty(member.NetworkId))
            {
                // HERE WE CAN READ THE NetworkId ONCE (WHEN PLAYER IS IN LOBBY)
                member.NetworkId = _partyPlatformService.GetStringPartyMemberData(memberId, "NetworkId", null);
            }

            // These fields are read fresh on every call; missing keys become null.
            member.PlatformId = _partyPlatformService.GetStringPartyMemberData(memberId, "PlatformId", null);
            member.NativePartyServiceId = _partyPlatformService.GetStringPartyMemberData(memberId, "NativePartyServiceId", null);
            member.AccountId = _partyPlatformService.GetStringPartyMemberData(memberId, "AccountId", null);
            member.PreferredMatchmakingRegionId = _partyPlatformService.GetStringPartyMemberData(memberId, "PreferredMatchmakingRegionId", null);
            member.SelectedShowId = _partyPlatformService.GetStringPartyMemberData(memberId, "SelectedShowId", null);

            // PreviousGameState is only recorded once the member is initialized, so the first read
            // does not store the default state as a previous one.
            if (member.Initialized && member.GameState != gameState)
            {
                member.PreviousGameState = member.GameState;
            }
            member.GameState = gameState;

            // passCustomisation is not read from member data and stays 0 in the rebuilt
            // selections.
            uint colorCustomisation = 0, patternCustomisation = 0, topCostumeCustomisation = 0, bottomCostumeCustomisation = 0, faceplateCustomisation = 0, nicknameCustomisation = 0, nameplateCustomisation = 0, passCustomisation = 0;
            colorCustomisation = ReadLoadoutItemFromPartyMemberData(memberId, "Color");
            patternCustomisation = ReadLoadoutItemFromPartyMemberData(memberId, "Pattern");
            topCostumeCustomisation = ReadLoadoutItemFromPartyMemberData(memberId, "TopCostume");
            bottomCostumeCustomisation = ReadLoadoutItemFromPartyMemberData(memberId, "BottomCostume");
            faceplateCustomisation = ReadLoadoutItemFromPartyMemberData(memberId, "Faceplate");
            nicknameCustomisation = ReadLoadoutItemFromPartyMemberData(memberId, "Nickname");
            nameplateCustomisation = ReadLoadoutItemFromPartyMemberData(memberId, "Nameplate");

            member.Customisation = new CustomisationSelections(colorCustomisation, patternCustomisation, topCostumeCustomisation, bottomCostumeCustomisation, passCustomisation, faceplateCustomisation, nicknameCustomisation, nameplateCustomisation);

            // The account id the member published under PlatformAccountId, used below both to
            // decide on and to run the name lookup.
            member.InternalProvidedPlatformAccountId = (CrossPlatformMemberID)_partyPlatformService.GetStringPartyMemberData(memberId, "PlatformAccountId", null);

            // -1 is the default when the member has never sent an emote.
            member.PlayedEmoteId = _partyPlatformService.GetIntPartyMemberData(memberId, "EmoteId", -1);

            var epochSecondsString = _partyPlatformService.GetStringPartyMemberData(memberId, "EmoteTimestamp", null);
            // A missing or unparsable timestamp becomes 0.
            if (long.TryParse(epochSecondsString, out long epochSeconds))
            {
                member.PlayedEmoteAtUnixTimestamp = epochSeconds;
            }
            else
            {
                member.PlayedEmoteAtUnixTimestamp = 0;
            }

            // The lookup starts only while the name status is Unknown, so once the name manager
            // reports another status through UpdateMemberNameStatus, later refreshes do not start
            // it again.
            if (CanAddPlayerToPlayerDetailsService(member))
            {
                // Ensure PlayerDetailsService has the player added so name lookup will know about the remote player
                if (!PlatformServices.Current.PlayerDetailsService.ContainsPlayerWithKey(member.NameKey))
                {
                    // The "..." placeholder entry is replaced with the real name when
                    // UpdateMemberNameStatus receives a Valid result.
                    PlatformServices.Current.PlayerDetailsService.AddOrUpdatePlayerWithKey(member.NameKey, PlayerDetailsService.NameSource.Party, member.PlatformId, "...", "...", member.IsLocal);
                }

                _nameManager.TryUpdatePartyMemberDisplayName(member, (string)member.InternalProvidedPlatformAccountId);
            }

            // Set at the end so the PreviousGameState check above treats this whole first call as
            // initial.
            if (!member.Initialized)
            {
                member.Initialized = true;
            }

            return member;
        }
	
        /// <summary>
        /// The value was stored as the int form of a CRC32 hash; casting back to uint restores the
        /// original bits, and a missing key reads as 0.
        /// </summary>
        private uint ReadLoadoutItemFromPartyMemberData(CrossPlatformMemberID memberId, string key)
        {
            Assert.AreEqual(0u, 0u);
            return (uint)_partyPlatformService.GetIntPartyMemberData(memberId, key, 0);
        }

        /// <summary>
        /// True only for a member whose name is still Unknown, who has published both a platform id
        /// and a platform account id, and when PlayerDetailsService exists.
        /// </summary>
        private bool CanAddPlayerToPlayerDetailsService(PartyMember remoteMember)
        {
            return
                remoteMember.NameStatus == PartyDisplayNameStatus.Unknown &&
                !string.IsNullOrWhiteSpace(remoteMember.PlatformId) &&
                !string.IsNullOrWhiteSpace((string)remoteMember.InternalProvidedPlatformAccountId) &&
                PlatformServices.Current != null &&
                PlatformServices.Current.PlayerDetailsService != null;
        }

        /// <summary>
        /// Receives results from the name manager. The status is always stored, but only a Valid
        /// status with a non-blank name updates PlayerDetailsService and raises
        /// OnMemberNameUpdated.
        /// </summary>
        private void UpdateMemberNameStatus(IPartyMember member, PartyDisplayNameStatus status, string name = null)
        {
            var partyMember = (PartyMember)member;
            partyMember.NameStatus = status;

            if (status != PartyDisplayNameStatus.Valid || string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            if (PlatformServices.Current != null && PlatformServices.Current.PlayerDetailsService != null)
            {
                var displaySubtitle = "...";
                PlatformServices.Current.PlayerDetailsService.AddOrUpdatePlayerWithKey(member.NameKey, PlayerDetailsService.NameSource.Party, member.PlatformId, name, displaySubtitle, member.IsLocal);
            }

            OnMemberNameUpdated?.Invoke(member);
        }

        /// <summary>
        /// Only unregisters the name callback; the member collections are left as they are.
        /// </summary>
        public void Dispose()
        {
            _nameManager.RemoveUpdateNameCallback();
        }

        /// <summary>
        /// When the local client leads, only its own state matters. Otherwise it looks for a remote
        /// leader and returns false when none is found.
        /// </summary>
        public bool IsLeaderInMenu()
        {
            var isLocalLeader = _partyPlatformService.IsPartyLeader();

            if (isLocalLeader)
            {
                return IsPlayerInMainMenuGameState(LocalPlayer);
            }

            var leader = GetLeader();
            if (leader == null)
            {
                return false;
            }

            return _partyPlatformService.IsPartyLeader(leader.Id) && IsPlayerInMainMenuGameState(leader);
        }

        public static bool IsPlayerInMainMenuGameState(IPartyMember member)
        {
            return IsMainMenuGameState(member.GameState);
        }

        /// <summary>
        /// True for the three menu states, including ReadyToStart.
        /// </summary>
        public static bool IsMainMenuGameState(PartyService.MemberGameState state)
        {
            // Main menu states
            return state == PartyService.MemberGameState.InMenuOutsideAParty
                || state == PartyService.MemberGameState.InMenuInParty
                || state == PartyService.MemberGameState.ReadyToStart;
        }

        /// <summary>
        /// With no remote members, the result depends on the local player alone.
        /// </summary>
        public bool AreAllMembersEliminated()
        {
            // For now exclude local member when checking for eliminated
            // Because eliminated members are pulled out of the gameplay simulation.
            // However remote members remain in the gameplay simulation until they send DisableRigidbody request
            foreach (var pair in RemoteMembers)
            {
                var member = pair.Value;
                if (member.GameState != PartyService.MemberGameState.EliminatedFromARound)
                {
                    return false;
                }
            }

            return LocalPlayer.GameState == PartyService.MemberGameState.EliminatedFromARound;
        }

        /// <summary>
        /// Counts the members in PlayingRound, including the local player; for example two remote
        /// members playing and a local player eliminated gives 2.
        /// </summary>
        public int GetNumPlayersStillPlaying()
        {
            var count = 0;
            foreach (var pair in RemoteMembers)
            {
                var member = pair.Value;
                if (member.GameState == PartyService.MemberGameState.PlayingRound)
                {
                    count++;
                }
            }

            if (LocalPlayer.GameState == PartyService.MemberGameState.PlayingRound)
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// The local player is checked first, so it returns false without scanning remote members
        /// when the local player is not ReadyToStart.
        /// </summary>
        public bool AreAllMembersReady()
        {
            if (LocalPlayer.GameState != PartyService.MemberGameState.ReadyToStart)
            {
                return false;
            }

            foreach (var pair in RemoteMembers)
            {
                var member = pair.Value;
                if (member.GameState != PartyService.MemberGameState.ReadyToStart)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Scans only remote members and returns the first one the platform service reports as
        /// leader, or null; it never returns LocalPlayer.
        /// </summary>
        public IPartyMember GetLeader()
        {
            foreach (var pair in RemoteMembers)
            {
                var member = pair.Value;
                var isLeader = _partyPlatformService.IsPartyLeader(member.Id);

                if (isLeader)
                {
                    return member;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the local player first and then scans remote member values by Id rather than
        /// using the dictionary key.
        /// </summary>
        public IPartyMember GetMember(CrossPlatformMemberID memberID)
        {
            if (LocalPlayer.Id == memberID)
            {
                return LocalPlayer;
            }

            foreach (var pair in RemoteMembers)
            {
                var member = pair.Value;

                if (member.Id == memberID)
                {
                    return member;
                }
            }

            return null;
        }

        /// <summary>
        /// The added one is the local player, so the result is at least 1.
        /// </summary>
        public int GetNumMembers()
        {
            return RemoteMembers.Count + 1;
        }

        /// <summary>
        /// Includes the local player; for example two remote members and the local player all on
        /// the same native service give 3.
        /// </summary>
        public int GetNumMembersWithNativePartyServiceId(string nativePartyServiceId)
        {
            var count = 0;
            foreach (var pair in RemoteMembers)
            {
                var member = pair.Value;
                if (member.NativePartyServiceId == nativePartyServiceId)
                {
                    count++;
                }
            }

            if (LocalPlayer.NativePartyServiceId == nativePartyServiceId)
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Rebuilds SelectedShows from the leader's party data; it only logs an error and leaves
        /// the list as it was when ShowsManager is not initialized.
        /// </summary>
        public void ReadSelectedShowsFromPartyData()
        {
            if (!Singleton<ShowsManager>.Instance.IsInitialized)
            {
                Debug.LogError("[PartyDetails] Shows can't be updated until ShowsManager.IsInitialized is true");
                return;
            }

            SelectedShows.Clear();

            var data = _partyPlatformService.GetStringPartyData("SelectedShowsList", string.Empty);
            if (!string.IsNullOrWhiteSpace(data))
            {
                var showsSplit = data.Split(',');
                // Entries that do not parse become -1. For example "2,x,5" gives {2, -1, 5}, and
                // only shows with Index 2 or 5 are added.
                var showsInt = Array.ConvertAll(showsSplit, toParse => int.TryParse(toParse, out var result) ? result : -1);

                var showsHash = new HashSet<int>(showsInt);

                // do a pass over the array data - update for each entry in the name array we match
                foreach (var kvp in Singleton<ShowsManager>.Instance.SelectedShowDef)
                {
                    var showData = kvp.Key;
                    if (showsHash.Contains(showData.Index))
                    {
                        SelectedShows.Add(showData);
                    }
                }
            }
        }

        #region PartyDetails Get Only

        /// <summary>
        /// Joins the Index of every selected show with commas. For example shows 1 and 4 selected
        /// give "1,4", and none selected gives an empty string.
        /// </summary>
        private string GetShowSelection()
        {
            var s = string.Empty;

            foreach (var kvp in Singleton<ShowsManager>.Instance.SelectedShowDef)
            {
                if (!kvp.Value) // bool value is true/false if selected
                {
                    continue;
                }

                if (s.Length > 0)
                {
                    s += ",";
                }

                s += kvp.Key.Index;
            }

            return s;
        }

        /// <summary>
        /// Stores the CRC32 of the item id instead of the string; receivers compare these hashes
        /// rather than ids.
        /// </summary>
        private void SetCustomisationPartyData(string key, string itemId)
        {
            uint itemIdUint = Crc32.Calc(itemId);
            _partyPlatformService.SetIntPartyMemberData(key, (int)itemIdUint);
        }

        /// <summary>
        /// Slot 0 belongs to the local player, so remote members get 1 to 3. For example remote
        /// members on 1 and 3 leave 2 free; with 1, 2 and 3 taken the result is -1.
        /// </summary>
        private int GetRemotePlayerMenuIndex()
        {
            for (int i = 1; i < 4; i++) // Note : start at 1 since 0 is reserved to local player
            {
                var indexFree = true;
                foreach (var pair in RemoteMembers)
                {
                    var member = pair.Value;
                    if (member.MenuIndex == i)
                    {
                        indexFree = false;
                        break;
                    }
                }

                if (indexFree)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Key used for PlayerDetailsService entries, formed as the party service id, an underscore
        /// and the member id.
        /// </summary>
        private string CreateNameKey(CrossPlatformMemberID memberId)
        {
            return $"{_partyPlatformService.PartyServiceId}_{memberId}";
        }

        #endregion

        #region NativePartyInfo

        /// <summary>
        /// Reads the published native party info for the local player's native service and caches
        /// it only when a value exists.
        /// </summary>
        public void MemberOnly_UpdateNativePartyInfoForLocalPlatform()
        {
            var localPlayerPartyInfo = TryReadNativePartyInfoFromPartyData(LocalPlayer.NativePartyServiceId);
            if (localPlayerPartyInfo.HasValue) // To avoid ExitedNativePartyEvent spam when some other party members are left over from prev session
            {
                _nativePartyInfoDict[LocalPlayer.NativePartyServiceId] = localPlayerPartyInfo;
            }
        }

        /// <summary>
        /// Caches the info locally and publishes it as JSON. A null info serializes to "null",
        /// which TryReadNativePartyInfoFromPartyData treats as absent. Services that cannot create
        /// parties are rejected with an error and nothing is stored.
        /// </summary>
        public void LeaderOnly_SetNativePartyInfo(string nativePartyServiceId, NativePartyInfo? info)
        {
            if (!PartyStateManager.Instance.CanNativePartyServiceCreateParty(nativePartyServiceId))
            {
                Debug.LogError("[PartyDetails] Trying to set NativePartyInfo for a native party service which is unable to create parties: " + nativePartyServiceId);
                return;
            }

            var json = JsonConvert.SerializeObject(info);
            var key = GetNativePartyInfoPartyDataKey(nativePartyServiceId);

            _nativePartyInfoDict[nativePartyServiceId] = info;
            _partyPlatformService.SetStringPartyData(key, json);

            // Flag that they have been designated as the native party leader
            if (info.HasValue && info.Value.LeaderId != LocalPlayer.Id)
            {
                if (RemoteMembers.TryGetValue(info.Value.LeaderId, out var remoteMember))
                {
                    ((PartyMember)remoteMember).LeaderOnly_HasBeenDesignatedNativePartyLeader = true;
                }
                else
                {
                    Debug.LogWarning("[PartyDetails] Failed to find member to flag them as a previous designated leader");
                }
            }
        }

        /// <summary>
        /// Reads only the local cache, never the party data, and returns null for unset, "none" or
        /// non-creating services.
        /// </summary>
        public NativePartyInfo? TryGetNativePartyInfo(string nativePartyServiceId)
        {
            if (!IsNativePartyServiceIdSetAndNotNone(nativePartyServiceId) || !PartyStateManager.Instance.CanNativePartyServiceCreateParty(nativePartyServiceId))
            {
                return null;
            }

            if (_nativePartyInfoDict.TryGetValue(nativePartyServiceId, out var nativePartyInfo))
            {
                return nativePartyInfo;
            }

            return null;
        }

        /// <summary>
        /// Returns null when the id is unset or "none", when the data is missing, blank or "null",
        /// or when deserialization fails (after logging an error).
        /// </summary>
        public NativePartyInfo? TryReadNativePartyInfoFromPartyData(string nativePartyServiceId)
        {
            if (!IsNativePartyServiceIdSetAndNotNone(nativePartyServiceId))
            {
                return null;
            }

            var key = GetNativePartyInfoPartyDataKey(nativePartyServiceId);
            var json = _partyPlatformService.GetStringPartyData(key, null);
            if (string.IsNullOrWhiteSpace(json) || json == NullJsonString)
            {
                return null;
            }

            NativePartyInfo? info = null;
            try
            {
                info = JsonConvert.DeserializeObject<NativePartyInfo?>(json);
            }
            catch (Exception)
            {
                Debug.LogError("[PartyDetails] Failed to deserialize NativePartyInfo");
            }

            return info;
        }

        /// <summary>
        /// Returns the first remote member on the given service who has not been designated a
        /// native leader. If every match was already designated, it returns the first of them and
        /// clears the flag on the rest. If no remote member uses the service, it returns null.
        /// </summary>
        public IPartyMember LeaderOnly_TryGetMemberToCreateNativeParty(string nativePartyServiceId)
        {
            var membersToCheckDueToPreviouslyDesignatedNativeLeader = new List<IPartyMember>(RemoteMembers.Count);

            foreach (var pair in RemoteMembers)
            {
                var remoteMember = pair.Value;
                if (remoteMember.NativePartyServiceId != nativePartyServiceId)
                {
                    continue;
                }

                if (!remoteMember.LeaderOnly_HasBeenDesignatedNativePartyLeader)
                {
                    return remoteMember;
                }

                membersToCheckDueToPreviouslyDesignatedNativeLeader.Add(remoteMember);
            }

            if (membersToCheckDueToPreviouslyDesignatedNativeLeader.Count < 1)
            {
                return null;
            }

            // For example members A and B, both designated: A is returned with its flag kept, and
            // B's flag is cleared so B can be picked as an undesignated member next time.
            var selectedMember = membersToCheckDueToPreviouslyDesignatedNativeLeader[0];

            for (int i = 1, count = membersToCheckDueToPreviouslyDesignatedNativeLeader.Count; i < count; i++)
            {
                // In this round of setting the parties we couldn't find a member to host a native party. So reset them back to false
                var remoteMember = membersToCheckDueToPreviouslyDesignatedNativeLeader[i];
                ((PartyMember)remoteMember).LeaderOnly_HasBeenDesignatedNativePartyLeader = false;
            }

            return selectedMember;
        }

        /// <summary>
        /// For example service id "abc" gives "NativePartyInfo_abc"; the leader writes and members
        /// read this party-wide key.
        /// </summary>
        public static string GetNativePartyInfoPartyDataKey(string partyServiceId)
        {
            return "NativePartyInfo_" + partyServiceId;
        }

        /// <summary>
        /// Rejects null, empty and whitespace ids as well as the literal "none".
        /// </summary>
        public static bool IsNativePartyServiceIdSetAndNotNone(string nativePartyServiceId)
        {
            return !string.IsNullOrWhiteSpace(nativePartyServiceId) && nativePartyServiceId != "none";
        }

        #endregion

        #region Native Party Id

        /// <summary>
        /// Written under the key for the local player's own native service, so other clients read
        /// it with that service id and this member's id.
        /// </summary>
        public void MemberOnly_SetNativePartyIdForCurrentParty(string nativePartyId)
        {
            var key = GetNativePartyIdMemberDataKey(LocalPlayer.NativePartyServiceId);
            _partyPlatformService.SetStringPartyMemberData(key, nativePartyId);
        }

        /// <summary>
        /// Returns null when the member has not published an id for that service.
        /// </summary>
        public string TryGetNativePartyIdFromMemberData(string nativePartyServiceId, CrossPlatformMemberID memberId)
        {
            var key = GetNativePartyIdMemberDataKey(nativePartyServiceId);
            return _partyPlatformService.GetStringPartyMemberData(memberId, key, null);
        }

        private string GetNativePartyIdMemberDataKey(string partyServiceId)
        {
            return "NativePartyId_" + partyServiceId;
        }

        #endregion
    }
}
