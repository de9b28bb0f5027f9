/*
 * Simulates a party platform entirely in memory. A single TestPartyData instance is the whole
 * party state, and null means "not in a party". The local player has a random GUID fixed for the
 * lifetime of the service. Queries and writes check membership and leadership first and throw when
 * called outside a party or by a non-leader. Party changes are reported through the base class
 * Raise methods. The debug hook methods fake remote activity against the same state: members
 * joining, leaving and changing loadout, leader cycling and show selection changes.
 */
using System;
using UnityEngine;

namespace FG.Common
{
    public class TestPartyPlatformService : PartyPlatformServiceBase
    {
        /// <summary>
        /// Reused for every party this instance creates or joins. IsLocalMember and
        /// GetLocalPlayerId both rely on it.
        /// </summary>
        private readonly string _localMemberId;
        private readonly IDebugPartyLoadoutProvider _loadoutProvider;
        private readonly IDebugPartySelectedShowsProvider _selectedShowsProvider;
        /// <summary>
        /// IsInParty is derived from this object's Id, so clearing it is how leaving and resetting
        /// take effect.
        /// </summary>
        private TestPartyData _party;
        /// <summary>
        /// Index into Members that Hook_CycleLeaderCheat advances to choose the next leader.
        /// </summary>
        private int _leaderIndex;

        public override string PartyServiceId => "test";

        public override bool CrossplayFlagSetDuringPartyCreation => false;

        protected override bool FiresLeaderChangedEvent => true;

        // Whether the game was reopened from accepting an invite.
        // non public platforms should always return false
        public override bool WasLaunchedWithInvite => false;

        public override string CurrentPartyId => _party?.Id;

        public override bool IsWaitingForPartyCreation => false;

        public override bool IsRequestingJoinParty => false;

        public override bool IsRequestingLeaveParty => false;

        public TestPartyPlatformService(IDebugPartyLoadoutProvider loadoutProvider,
            IDebugPartySelectedShowsProvider selectedShowsProvider)
            : base("Test")
        {
            _localMemberId = Guid.NewGuid().ToString(); // Create fake local member ID
            _leaderIndex = 0;
            _loadoutProvider = loadoutProvider;
            _selectedShowsProvider = selectedShowsProvider;
        }

        public override void OnUpdate()
        {
        }

        public override void Shutdown()
        {
            Reset("Shutdown");
        }

        /// <summary>
        /// Clearing _party first means IsInParty is already false when the base reset runs.
        /// </summary>
        protected override void Reset(string reason)
        {
            _party = null;
            base.Reset(reason);
        }

        /// <summary>
        /// The failure reason depends on leadership. A leader already in a party gets
        /// PartyAlreadyCreated; a non-leader member gets AlreadyInOtherParty. On success a fresh
        /// party is made with the local member flagged as leader.
        /// </summary>
        public override void CreateParty(PartyService.CreatePartySource source)
        {
            if (IsInParty())
            {
                PartyService.CreateFailedReason reason = IsPartyLeader()
                    ? PartyService.CreateFailedReason.PartyAlreadyCreated
                    : PartyService.CreateFailedReason.AlreadyInOtherParty;
                RaiseCreatePartyError(source, reason, reason.ToString());
                return;
            }

            _party = new TestPartyData(_localMemberId);
            _party.LocalMember.IsLeader = true;

            RaisePartyCreated(source);
        }

        public override void LeaveParty(PartyService.LeaveReason reason)
        {
            // Because Reset clears _party before RaisePartyLeft, listeners of the left event see
            // IsInParty() as false.
            Reset($"{nameof(LeaveParty)}");

            // Calling Raise before we're finished causes weird stuff further down
            // the chain, so call it after we've finished reset.
            RaisePartyLeft(reason);
        }

        public override bool IsLocalMember(CrossPlatformMemberID memberId)
        {
            return memberId == _localMemberId;
        }

        public override CrossPlatformMemberID GetLocalPlayerId()
        {
            return _localMemberId;
        }

        public override bool IsPartyLeader()
        {
            return IsInParty() && _party.LocalMember.IsLeader;
        }

        /// <summary>
        /// Returns false both outside a party and when no member has this id.
        /// </summary>
        public override bool IsPartyLeader(CrossPlatformMemberID memberId)
        {
            var member = GetMemberById(memberId);
            return member != null ? member.IsLeader : false;
        }

        /// <summary>
        /// Returns the first member flagged as leader, or Unknown if none is flagged. Throws when
        /// not in a party.
        /// </summary>
        public override CrossPlatformMemberID GetLeaderId()
        {
            if (!IsInParty())
            {
                throw new Exception($"[{nameof(TestPartyPlatformService)}] Can't get leader unless you're in a party");
            }

            for (int i = 0, count = _party.Members.Count; i < count; i++)
            {
                var member = _party.Members[i];
                if (member.IsLeader)
                {
                    return member.Id;
                }
            }

            return CrossPlatformMemberID.Unknown;
        }

        /// <summary>
        /// Outside a party this returns null instead of throwing, so the member data getters can
        /// fall back to their default value.
        /// </summary>
        private TestPartyMember GetMemberById(string memberId)
        {
            if (!IsInParty())
            {
                return null;
            }

            foreach (var member in _party.Members)
            {
                if (member.Id == memberId)
                {
                    return member;
                }
            }

            return null;
        }

        public override bool IsInParty()
        {
            return CurrentPartyId != null;
        }

        /// <summary>
        /// Reports success without recording anything.
        /// </summary>
        public override bool SetPartyJoinable(bool joinable)
        {
            return true;
        }

        /// <summary>
        /// Only the leader may write party-wide data. The indexer overwrites any existing value for
        /// the key.
        /// </summary>
        public override void SetStringPartyData(string key, string value)
        {
            if (!IsInParty() || !IsPartyLeader())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to set party data, not in a party or not the leader");
            }

            _party.StringAttributes[key] = value;
        }

        public override string GetStringPartyData(string key, string defaultValue = null)
        {
            if (!IsInParty())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to get party data, not in a party");
            }

            if (_party.StringAttributes.TryGetValue(key, out string s))
            {
                return s;
            }

            return defaultValue;
        }

        /// <summary>
        /// Bools are stored as 1 or 0 in the int attribute table, so they share keys with int data.
        /// For example, SetIntPartyData("k", 1) reads back as true here.
        /// </summary>
        public override void SetBoolPartyData(string key, bool value)
        {
            int intVal = value ? 1 : 0;
            SetIntPartyData(key, intVal);
        }

        /// <summary>
        /// A missing key yields the -1 default and so returns null. Any stored int other than 0 or
        /// 1, for example 2, also returns null.
        /// </summary>
        public override bool? GetBoolPartyData(string key)
        {
            int defaultValue = -1;
            int intVal = GetIntPartyData(key, defaultValue);

            switch (intVal)
            {
                case 0:
                    return false;
                case 1:
                    return true;
                default:
                    return null;
            }
        }

        public override void SetIntPartyData(string key, int value)
        {
            if (!IsInParty() || !IsPartyLeader())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to set party data, not in a party or not the leader");
            }

            _party.IntAttributes[key] = value;
        }

        public override int GetIntPartyData(string key, int defaultValue = -1)
        {
            if (!IsInParty())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to get party data, not in a party");
            }

            if (_party.IntAttributes.TryGetValue(key, out int i))
            {
                return i;
            }

            return defaultValue;
        }

        /// <summary>
        /// Unlike party-wide data this needs no leadership, but it can only write to the local
        /// member's attributes.
        /// </summary>
        public override void SetStringPartyMemberData(string key, string value)
        {
            if (!IsInParty())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to set party member data, not in a party");
            }

            _party.LocalMember.StringAttributes[key] = value;
        }

        /// <summary>
        /// Falls back to defaultValue both when the member is unknown and when the key is missing.
        /// </summary>
        public override string GetStringPartyMemberData(CrossPlatformMemberID memberId, string key,
            string defaultValue = null)
        {
            if (!IsInParty())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to get party member data, not in a party");
            }

            var member = GetMemberById(memberId);
            if (member == null)
            {
                return defaultValue;
            }

            if (member.StringAttributes.TryGetValue(key, out string s))
            {
                return s;
            }

            return defaultValue;
        }

        public override void SetIntPartyMemberData(string key, int value)
        {
            if (!IsInParty())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to set party member data, not in a party");
            }

            _party.LocalMember.IntAttributes[key] = value;
        }

        public override int GetIntPartyMemberData(CrossPlatformMemberID memberId, string key, int defaultValue = -1)
        {
            if (!IsInParty())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to get party member data, not in a party");
            }

            var member = GetMemberById(memberId);
            if (member == null)
            {
                return defaultValue;
            }

            if (member.IntAttributes.TryGetValue(key, out int i))
            {
                return i;
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns 0 outside a party rather than throwing.
        /// </summary>
        public override int GetNumPartyMembers()
        {
            if (!IsInParty())
            {
                return 0;
            }

            return _party.Members.Count;
        }

        /// <summary>
        /// Outside a party this returns Unknown. Inside one the index must be in [0, Count). For
        /// example, index 2 with two members throws.
        /// </summary>
        public override CrossPlatformMemberID GetMemberIdByIndex(int index)
        {
            if (!IsInParty())
            {
                return CrossPlatformMemberID.Unknown;
            }

            if (index < 0 || !(index < _party.Members.Count))
            {
                throw new Exception($"[{nameof(TestPartyPlatformService)}] Member index out of range");
            }

            return _party.Members[index].Id;
        }

        /// <summary>
        /// No persona lookup exists in the fake, so the member id itself serves as the display
        /// name.
        /// </summary>
        public override string GetFriendPersonaName(CrossPlatformMemberID memberId)
        {
            return memberId;
        }

        /// <summary>
        /// The requested partyId is only compared with CurrentPartyId. The new party's Id comes
        /// from TestPartyData, not from this argument.
        /// </summary>
        public override void JoinPartyWithId(string partyId)
        {
            var canJoinPartyResult = _canJoinPartyDelegate();
            if (canJoinPartyResult != PartyService.CanJoinPartyResult.Yes)
            {
                Debug.LogWarning($"[{nameof(TestPartyPlatformService)}] Unable to join party currently");
                return;
            }

            if (IsInParty())
            {
                // Player is already in a party, verify it's not the same one
                if (partyId == CurrentPartyId)
                {
                    PartyService.JoinFailedReason reason = PartyService.JoinFailedReason.AlreadyInThisParty;
                    RaiseJoinPartyError(reason, reason.ToString());
                    return;
                }

                // If we are in a different party leave it first then attempt to join the new one
                LeaveParty(PartyService.LeaveReason.JoiningOrCreatingDifferentParty);
                // LeaveParty cleared _party, so this recursive call goes straight to creating the
                // new fake party and recurses only once.
                JoinPartyWithId(partyId);
                return;
            }

            // We weren't in a party, create the fake data for it now
            _party = new TestPartyData(_localMemberId)
            {
                StringAttributes =
                {
                    ["AppVersion"] = Application.version,
                    ["ContentVersion"] = CMS.CMSLoader.Instance.CMSData.ContentVersion,
                    ["SelectedShowsList"] = _selectedShowsProvider.BuildSelectedShowsString()
                },
                IntAttributes =
                {
                    ["CrossplayMatchmakingEnabled"] = 1
                }
            };

            // Fake adding a local member
            var localMember = _party.CreateMember();
            // Local membership and leadership are established before the loadout is applied and
            // any event is raised.
            localMember.IsLeader = true;
            _leaderIndex = 1; // Note: This will prevent the randomiser from changing the leader, just for now

            // Update the local member's loadout
            var loadout = _loadoutProvider.BuildLoadout();
            localMember.ApplyLoadout(loadout);

            // Joined is raised before data updated, so listeners reacting to the data event can
            // already treat the player as in the party, with the seeded attributes present.
            RaisePartyJoined();
            RaisePartyDataUpdated();
        }

        /// <summary>
        /// Always reports success straight away for the given UI event id. No member is added and
        /// no party state changes.
        /// </summary>
        public override void SendInviteToPlayer(ulong uiEventId, CrossPlatformMemberID userId,
            string optionalCorePartyId = "", string source = "")
        {
            RaiseSendInviteToPlayerResult(uiEventId, CorePartyInviteHookService.Result.Success);
        }

        /// <summary>
        /// The new size must be at least the current member count and at most 4. For example, with
        /// 3 members only 3 or 4 is accepted.
        /// </summary>
        public override void SetPartyMaxSize(int newSize)
        {
            if (!IsInParty() || !IsPartyLeader())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to set party max size, not in a party or not the leader");
            }

            if (newSize < GetNumPartyMembers())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to make party smaller than the number of members");
            }

            if (newSize > 4)
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Unable to make party larger than: {4}");
            }

            _party.MaxMemberCount = newSize;
        }

        /// <summary>
        /// Only the leader may kick, and never themselves. An id that matches no member removes
        /// nothing and raises no event.
        /// </summary>
        public override void KickMemberWithId(CrossPlatformMemberID userId)
        {
            if (!IsInParty() || !IsPartyLeader())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Can't kick player, not in a party or not the leader");
            }

            if (_localMemberId == userId)
            {
                throw new Exception($"[{nameof(TestPartyPlatformService)}] Unable to kick yourself");
            }

            int numRemoved = _party.Members.RemoveAll(member => member.Id == userId);
            if (numRemoved > 0)
            {
                RaiseRemoteMemberLoginStateUpdated(userId, PartyService.RemoteMemberLoginState.Left);
            }
        }

        protected override void JoinLaunchInvite()
        {
            // WasLaunchedWithInvite is always false here, so this method always throws.
            if (!WasLaunchedWithInvite)
            {
                throw new Exception($"[{nameof(TestPartyPlatformService)}] No launch invite exists");
            }
        }

        protected override void TriggerInviteFlowInternal()
        {
        }

#region DebugHooks

        public void Hook_CreateParty()
        {
            CreateParty(PartyService.CreatePartySource.ManualCreatePartyRequest);
        }

        /// <summary>
        /// Uses a fresh GUID as the party id, so it will not match CurrentPartyId in practice; any
        /// current party is left first.
        /// </summary>
        public void Hook_JoinParty()
        {
            JoinPartyWithId(Guid.NewGuid().ToString());
        }

        public void Hook_LeaveParty()
        {
            LeaveParty(PartyService.LeaveReason.UserInitiated);
        }

        /// <summary>
        /// Reads _party without a membership check, so a party must exist. The index wraps at the
        /// member count, and exactly one member is left flagged as leader. For example, with 3
        /// members an index of 2 becomes 3 and wraps to 0.
        /// </summary>
        public void Hook_CycleLeaderCheat()
        {
            _leaderIndex++;
            var membersCount = _party.Members.Count;
            if (_leaderIndex >= membersCount)
            {
                _leaderIndex = 0;
            }

            for (int i = 0; i < membersCount; i++)
            {
                _party.Members[i].IsLeader = i == _leaderIndex;
            }

            var newLeader = GetMemberIdByIndex(_leaderIndex);
            RaiseLeaderChanged(newLeader);
        }

        /// <summary>
        /// Writes directly to the attribute table, bypassing the leader check in
        /// SetStringPartyData, to mimic the leader changing shows from a non-leader's view.
        /// </summary>
        public void Hook_NonLeaderChangeShows()
        {
            if (!IsInParty())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Not in a party");
            }

            if (IsPartyLeader())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Use the game menus if you're the leader");
            }

            _party.StringAttributes["SelectedShowsList"] = _selectedShowsProvider.BuildSelectedShowsString();
            RaisePartyDataUpdated();
        }

        /// <summary>
        /// Raises joined before data updated so listeners know the member before its loadout
        /// arrives.
        /// </summary>
        public void Hook_AddPartyMember()
        {
            if (!IsInParty())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Not in a party");
            }

            var newMember = _party.CreateMember();
            var loadout = _loadoutProvider.BuildLoadout();
            newMember.ApplyLoadout(loadout);
            RaiseRemoteMemberLoginStateUpdated(newMember.Id, PartyService.RemoteMemberLoginState.Joined);
            RaiseRemoteMemberDataUpdated(newMember.Id);
        }

        /// <summary>
        /// Picks a random non-local member, so at least one other member must be present.
        /// </summary>
        public void Hook_ChangeMemberState()
        {
            if (!IsInParty())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Not in a party");
            }

            var memberId = Hook_GetRandomMemberId();
            var member = GetMemberById(memberId);
            member.ToggleState();
            RaiseRemoteMemberDataUpdated(memberId);
        }

        public void Hook_RandomiseMemberLoadout()
        {
            if (!IsInParty())
            {
                throw new Exception(
                    $"[{nameof(TestPartyPlatformService)}] Not in a party");
            }

            var memberId = Hook_GetRandomMemberId();
            var loadout = _loadoutProvider.BuildLoadout();
            var member = GetMemberById(memberId);
            member.ApplyLoadout(loadout);
            RaiseRemoteMemberDataUpdated(memberId);
        }

        /// <summary>
        /// Outside a party the random id comes back as Unknown, and KickMemberWithId then throws
        /// because the player is not in a party.
        /// </summary>
        public void Hook_KickRandomMember()
        {
            var memberId = Hook_GetRandomMemberId();
            KickMemberWithId(memberId);
        }

        /// <summary>
        /// The int overload of Random.Range excludes its maximum, so the index runs from 1 to Count
        /// - 1, skipping index 0. For example, 4 members give 1, 2 or 3. With only one member,
        /// Range(1, 1) returns 1 and GetMemberIdByIndex throws.
        /// </summary>
        private CrossPlatformMemberID Hook_GetRandomMemberId()
        {
            // Fetch a random member id excluding the local player
            var memberIndex = UnityEngine.Random.Range(1, GetNumPartyMembers());
            return GetMemberIdByIndex(memberIndex);
        }

#endregion
    }
}
