/*
 * Models a party held entirely in memory. TestPartyData creates a party with a new GUID id, empty
 * party attributes and a member list capped at PartyService.MaxPartySize, and it adds the local
 * member first. TestPartyMember and TestPartyMemberData each hold a member's id, leader flag and
 * string and int attribute dictionaries. They are seeded with a random platform id, the "none"
 * native party service id and the Joining game state. ToggleState steps a member through Joining,
 * NotReady and Ready. TestPartyMember stores loadout strings as CRC32 hashes, while
 * TestPartyMemberData zeroes every loadout slot.
 */
using System;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace FG.Common
{
	public class TestPartyData
	{
		public TestPartyData(string localMemberId)
		{
			Id = Guid.NewGuid().ToString();
			Members = new List<TestPartyMember>(PartyService.MaxPartySize);
			MaxMemberCount = PartyService.MaxPartySize;
			StringAttributes = new Dictionary<string, string>();
			IntAttributes = new Dictionary<string, int>();

			// This must come after Members and MaxMemberCount are set, because CreateMember reads
			// both; the local member takes index 0, counts toward the cap and keeps IsLeader
			// false.
			LocalMember = CreateMember(localMemberId);
		}

		public string Id;
		public List<TestPartyMember> Members;
		public int MaxMemberCount;
		public Dictionary<string, string> StringAttributes;
		public Dictionary<string, int> IntAttributes;

		public TestPartyMember CreateMember(string memberId = null)
		{
			// With MaxMemberCount 4, the local member plus three more fit and a fifth call throws;
			// lowering MaxMemberCount below Members.Count makes the next call throw as well.
			if(Members.Count >= MaxMemberCount)
			{
				throw new Exception($"[TestPartyPlatformService] Already at max size of {MaxMemberCount}, unable to add more");
			}

			// A null id gets a fresh GUID string, so callers can add anonymous members.
			if(memberId == null)
			{
				memberId = Guid.NewGuid().ToString();
			}

			var member = new TestPartyMember(memberId)
			{
				Id = memberId,
			};

			Members.Add(member);
			return member;
		}

		public TestPartyMember LocalMember;
	}

	public class TestPartyMember
	{
		public string Id;
		public bool IsLeader;
		public Dictionary<string, string> StringAttributes;
		public Dictionary<string, int> IntAttributes;

		static readonly string[] PlatformIdArray = { "ps4", "ps5", "ports3_2", "ports3_1", "xb1", "xsx", "switch" };

		public TestPartyMember(string id)
		{
			Id = id;

			StringAttributes = new Dictionary<string, string>()
			{
				{ PartyService.Attributes.Member.PlatformId, GetRandomPlatformId() },
				{ PartyService.Attributes.Member.NativePartyServiceId, PartyService.NonePartyServiceId },
			};

			IntAttributes = new Dictionary<string, int>
			{
				{ PartyService.Attributes.Member.GameState, (int)PartyService.MemberGameState.Joining },
			};
		}

		string GetRandomPlatformId()
		{
			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to Length-1, here 0 to 6.
			int randomIndex = Random.Range(0, PlatformIdArray.Length);
			return PlatformIdArray[randomIndex];
		}

		string GetRandomName()
		{
			// Because the upper bound is excluded, names run from "Fall Guy 1000" to "Fall Guy
			// 9998".
			return $"Fall Guy {Random.Range(1000, 9999)}";
		}

		public void ToggleState()
		{
			// Toggle our state between enumerations
			PartyService.MemberGameState state = PartyService.MemberGameState.Joining;
			int stateValue;
			// A missing GameState entry falls back to Joining, so the first toggle writes
			// NotReady.
			if(IntAttributes.TryGetValue(PartyService.Attributes.Member.GameState, out stateValue))
			{
				state = (PartyService.MemberGameState)stateValue;
			}

			// Joining goes to NotReady, NotReady to Ready and Ready back to NotReady, never back
			// to Joining; any other state, such as Playing or Matchmaking, matches no case and is
			// written back unchanged.
			switch(state)
			{
				case PartyService.MemberGameState.Joining:
					state = PartyService.MemberGameState.NotReady;
					break;
				case PartyService.MemberGameState.NotReady:
					state = PartyService.MemberGameState.Ready;
					break;
				case PartyService.MemberGameState.Ready:
					state = PartyService.MemberGameState.NotReady;
					break;
			}

			IntAttributes[PartyService.Attributes.Member.GameState] = (int)state;
		}

		public void ApplyLoadout(Dictionary<string, string> loadout)
		{
			ApplyLoadoutSlot(loadout, PartyService.Attributes.Member.LoadoutColour);
			ApplyLoadoutSlot(loadout, PartyService.Attributes.Member.LoadoutPattern);
			ApplyLoadoutSlot(loadout, PartyService.Attributes.Member.LoadoutTopCostume);
			ApplyLoadoutSlot(loadout, PartyService.Attributes.Member.LoadoutBottomCostume);
			ApplyLoadoutSlot(loadout, PartyService.Attributes.Member.LoadoutFaceplate);
			ApplyLoadoutSlot(loadout, PartyService.Attributes.Member.LoadoutNickname);
			ApplyLoadoutSlot(loadout, PartyService.Attributes.Member.LoadoutNameplate);
		}

		void ApplyLoadoutSlot(Dictionary<string, string> loadout, string key)
		{
			// A missing slot in loadout throws KeyNotFoundException, so all seven keys are
			// required; in the default unchecked context, the cast keeps all 32 bits, so a CRC of
			// 2^31 or more is stored as a negative int.
			uint crc = MIVAREX.Utility.Crc32.Calc(loadout[key]);
			IntAttributes[key] = (int)crc;
		}
	}

	// COpy of test party data
	public class TestPartyMemberData
	{
		public string Id;
		public bool IsLeader;
		public Dictionary<string, string> StringAttributes;
		public Dictionary<string, int> IntAttributes;
		/// <summary>
		/// Same candidate list as TestPartyMember; one entry is picked uniformly per member.
		/// </summary>
		static readonly string[] PlatformIdArray = { "ps4", "ps5", "ports3_2", "ports3_1", "xb1", "xsx", "switch" };

		public TestPartyMemberData(string id)
		{
			Id = id;

			StringAttributes = new Dictionary<string, string>()
			{
				{ PartyService.Attributes.Member.PlatformId, GetRandomPlatformId() },
				{ PartyService.Attributes.Member.NativePartyServiceId, PartyService.NonePartyServiceId },
			};

			IntAttributes = new Dictionary<string, int>
			{
				{ PartyService.Attributes.Member.GameState, (int)PartyService.MemberGameState.Joining },
			};

			// Runs at construction, so a new member already has all seven loadout slots set to 0
			// alongside GameState.
			RandomiseLoadout();
		}

		string GetRandomPlatformId()
		{
			int randomIndex = Random.Range(0, PlatformIdArray.Length);
			return PlatformIdArray[randomIndex];
		}

		string GetRandomName()
		{
			return $"Fall Guy {Random.Range(1000, 9999)}";
		}

		public void ToggleState()
		{
			// Toggle our state between enumerations
			PartyService.MemberGameState state = PartyService.MemberGameState.Joining;
			int stateValue;
			if(IntAttributes.TryGetValue(PartyService.Attributes.Member.GameState, out stateValue))
			{
				state = (PartyService.MemberGameState)stateValue;
			}

			switch(state)
			{
				case PartyService.MemberGameState.Joining:
					state = PartyService.MemberGameState.NotReady;
					break;
				case PartyService.MemberGameState.NotReady:
					state = PartyService.MemberGameState.Ready;
					break;
				case PartyService.MemberGameState.Ready:
					state = PartyService.MemberGameState.NotReady;
					break;
			}

			IntAttributes[PartyService.Attributes.Member.GameState] = (int)state;
		}

		/// <summary>
		/// Writes to the same seven keys that TestPartyMember.ApplyLoadout fills with hashes.
		/// </summary>
		public void RandomiseLoadout()
		{
			// Because the loadout information will not be used, default values result in a random player loadout which is what we want when establish the member data.
			IntAttributes[PartyService.Attributes.Member.LoadoutColour] = 0;
			IntAttributes[PartyService.Attributes.Member.LoadoutPattern] = 0;
			IntAttributes[PartyService.Attributes.Member.LoadoutTopCostume] = 0;
			IntAttributes[PartyService.Attributes.Member.LoadoutBottomCostume] = 0;
			IntAttributes[PartyService.Attributes.Member.LoadoutFaceplate] = 0;
			IntAttributes[PartyService.Attributes.Member.LoadoutNickname] = 0;
			IntAttributes[PartyService.Attributes.Member.LoadoutNameplate] = 0;
		}
	}
}
