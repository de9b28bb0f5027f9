/*
 * Network message a client sends to ask the server for debug, development or automation actions.
 * Its wire format is the base message header, one RequestType byte, then a
 * GameMessageGenericPayload holding the request's parameters. Deserialize rejects any type byte
 * that matches no enum member. The class also derives a developer key by hashing a fixed string
 * with server details, and can be cleared for reuse through Refurbish.
 */
using Rennelor.Strings;
using MIVAREX.Utility;
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Networking;

namespace FG.Common.Messages
{
	public class GameMessageClientRequestGeneric : GameMessageBase, ICopyable<GameMessageClientRequestGeneric>
	{
		/// <summary>
		/// The values listed after the comment are aliases of earlier members and share their byte.
		/// The wire cannot tell them apart, and a received value may print under either name.
		/// </summary>
		public enum RequestType : byte
		{
			NullRequest,
			AutomationRequest,
			DevChangeRoundTimer,
			DevEndEpisodeEarly,
			DevForceGameStart,
			DevQualifyAutomatedClients,
			DevQualifyRegularClients,
			DevQualifyCurrentPlayer,
			DevQualifySingleAutomatedClient,
			DevStartNamedEpisode,
			DevStartGeneratedEpisode,
			DevAwardTeamScore,
			DevAwardWildcardsToAutomatedClients,
			DevAwardWildcardsToRegularClients,
			DisableProfiler,
			EnableProfiler,
			SetupMirrorClients,
			DevToggleRoundTimerPause,
			DevChangeChanceCostumeSwitch,
			DevDisconnectPlayerWithReason,
			DevRequestToggleBotPadding,
			DevRequestBotProfiling,
			DevSubmitKey,
			DevSetBlockInstantQualifications,
			// Automated clients' match-side debug requests (IntParam1 picks the action, e.g. 2 teleport, 10 trapeze drop timer).
			MatchRequest,

			// The names the client's debug and automation code sends the requests above under.
			Custom = MatchRequest,
			SendAutomationData = AutomationRequest,
			DevEndRoundEarly = DevChangeRoundTimer,
			InstantlyQualifyAutomatedClients = DevQualifyAutomatedClients,
			InstantlyQualifyRegularClients = DevQualifyRegularClients,
			InstantlyQualifyCurrentPlayer = DevQualifyCurrentPlayer,
			RequestEpisode = DevStartNamedEpisode,
			DebugSetEpisode = DevStartNamedEpisode,
			RequestGeneratedEpisode = DevStartGeneratedEpisode,
			DebugSetRound = DevStartGeneratedEpisode,
			RequestGameStart = DevForceGameStart,
			SpecialAwardWildcardAutomatedClients = DevAwardWildcardsToAutomatedClients,
			SpecialAwardWildcardRegularClients = DevAwardWildcardsToRegularClients,
			DisableProfiling = DisableProfiler,
			DebugWriteServerProfile = DisableProfiler,
			EnableProfiling = EnableProfiler,
			DebugGetServerProfile = EnableProfiler,
			SetMirrorClientsSettings = SetupMirrorClients,
			DebugSetMirrorClient = SetupMirrorClients,
			DevTogglePauseMenu = DevToggleRoundTimerPause,
			ChanceEvolvingCostumeSwitch = DevChangeChanceCostumeSwitch,
			DevGracefulDisconnect = DevDisconnectPlayerWithReason,
			ToggleBotPadding = DevRequestToggleBotPadding,
			EnableBotProfiling = DevRequestBotProfiling,
			SubmitDebugKey = DevSubmitKey,
			SetBlockInstantQualifications = DevSetBlockInstantQualifications,
		}

		/// <summary>Sub-request of an AutomationRequest, sent in IntParam1.</summary>
		public enum AutomationRequestType
		{
			GetLoadingTime,
			ResetProfilerStats,
			GetProfileStats,
			DisableLava,
		}

		public GameMessageGenericPayload Data;

		public RequestType Type { get; set; }

		private const string _debugOnly_DeveloperKeyPassword = "DEVELOPER_KEY_PASSWORD_PLACEHOLDER";

		/// <summary>
		/// Joins the constant, the server id, the build info and the salt with ';', writing
		/// "&lt;empty&gt;" for any null or empty string. It then hashes the UTF-8 bytes with
		/// SHA-256 and returns the Base64 digest, so equal inputs give equal keys.
		/// </summary>
		public static string GenerateDeveloperKey(uint serverId, string serverBuildInfo, string salt)
		{
			using (SHA256 sHA = SHA256.Create())
			{
				string text = MTString.Format("{0};{1};{2};{3}", string.IsNullOrEmpty(_debugOnly_DeveloperKeyPassword) ? "<empty>" : _debugOnly_DeveloperKeyPassword, serverId, string.IsNullOrEmpty(serverBuildInfo) ? "<empty>" : serverBuildInfo, string.IsNullOrEmpty(salt) ? "<empty>" : salt);
				return Convert.ToBase64String(sHA.ComputeHash(Encoding.UTF8.GetBytes(text)));
			}
		}

		/// <summary>
		/// Returns the message to NullRequest with an empty payload. Data is a field, so Clear acts
		/// on the stored struct rather than on a copy.
		/// </summary>
		public override void Refurbish()
		{
			Type = RequestType.NullRequest;
			Data.Clear();
		}

		public GameMessageClientRequestGeneric(RequestType type)
			: base(EnumGameMessageType.GMT_CLIENT_REQUEST_GENERIC)
		{
			Type = type;
		}

		public GameMessageClientRequestGeneric()
			: base(EnumGameMessageType.GMT_CLIENT_REQUEST_GENERIC)
		{
		}

		/// <summary>
		/// Struct assignment copies the payload's values, but its ObjectArray reference is shared
		/// with the original.
		/// </summary>
		public void CopyFrom(GameMessageClientRequestGeneric original)
		{
			Type = original.Type;
			Data = original.Data;
		}

		public override void Deserialize(NetworkReader reader)
		{
			base.Deserialize(reader);
			// Validates the byte before casting, so an undefined type throws
			// IndexOutOfRangeException before any payload is read.
			byte value = reader.ReadByte();
			if (!Enum.IsDefined(typeof(RequestType), value))
			{
				throw new IndexOutOfRangeException(string.Format("[{0}].Deserialize, Value {1} passed is not a valid Enum {2}", "GameMessageClientRequestGeneric", value, typeof(RequestType).ToString()));
			}
			Type = (RequestType)value;
			Data.Deserialize(reader);
			SanityCheckReader(reader);
		}

		/// <summary>
		/// The write order here must match Deserialize: base header, type byte, then the payload.
		/// </summary>
		public override void Serialize(NetworkWriter writer)
		{
			base.Serialize(writer);
			writer.Write((byte)Type);
			Data.Serialize(writer);
			SanityCheckWriter(writer);
		}
	}
}
