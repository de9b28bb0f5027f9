/*
 * Encodes a lobby member's name as three segment indexes, a language index and a literal player
 * name, at Protocol Buffers fields 1 to 5. The ints use plain varint encoding and default to 0,
 * and the name starts empty.
 */
using System.ComponentModel;
using System.Diagnostics;
using Catapult.Shared.Protocol.Response;
using ProtoBuf;

namespace FallGuys.Lobby.Protocol.Common;

[ProtoContract]
[DebuggerDisplay("")]
public class LobbyMemberNameDto : Message
{
	/// <summary>
	/// TwosComplement selects plain varints, so negative indexes are sign-extended to ten bytes
	/// instead of zigzag-encoded.
	/// </summary>
	[DefaultValue(0)]
	[ProtoMember(1, IsRequired = false, Name = "firstSegmentIndex", DataFormat = DataFormat.TwosComplement)]
	public int FirstSegmentIndex { get; set; }


	[DefaultValue(0)]
	[ProtoMember(2, IsRequired = false, Name = "secondSegmentIndex", DataFormat = DataFormat.TwosComplement)]
	public int SecondSegmentIndex { get; set; }


	[DefaultValue(0)]
	[ProtoMember(3, IsRequired = false, Name = "thirdSegmentIndex", DataFormat = DataFormat.TwosComplement)]
	public int ThirdSegmentIndex { get; set; }


	[DefaultValue(0)]
	[ProtoMember(4, IsRequired = false, Name = "languageIndex", DataFormat = DataFormat.TwosComplement)]
	public int LanguageIndex { get; set; }


	[DefaultValue("")]
	[ProtoMember(5, IsRequired = false, Name = "playerName", DataFormat = DataFormat.Default)]
	public string PlayerName { get; set; } = "";

}
